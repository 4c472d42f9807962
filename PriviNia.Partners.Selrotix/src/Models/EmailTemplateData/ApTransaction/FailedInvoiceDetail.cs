/*
 * Describes one failed invoice for the AP email: company, number, batch month, total and line
 * count.
 */
namespace PriviNia.Partners.Selrotix.Models.EmailTemplateData.ApTransaction
{
	public class FailedInvoiceDetail
	{
		public int Company { get; set; }
		public string InvNumber { get; set; }
		public string InvBatchMonth { get; set; }
		public string InvTotal { get; set; }
		public int InvLineCount { get; set; }
	}
}
