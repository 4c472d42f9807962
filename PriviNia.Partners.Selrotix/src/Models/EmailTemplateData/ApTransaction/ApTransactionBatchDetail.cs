/*
 * Carries one AP batch line for an email template, with the month and invoice total held as text.
 */
namespace PriviNia.Partners.Selrotix.Models.EmailTemplateData.ApTransaction
{
	public class ApTransactionBatchDetail
	{
		public int	Company { get; set; }
		public string BatchMonth { get; set; }
		public int BatchNumber { get; set; }
		public string InvoiceTotal { get; set; }
		public int InvoiceCount { get; set; }
	}
}
