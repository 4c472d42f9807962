/*
 * Gathers the data for one organization's AP transaction email: its valid batches, its invalid
 * batches and its failed invoices.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.Models.EmailTemplateData.ApTransaction
{
	public class ApTransactionEmailDetail
	{
		/// <summary>
		/// The lists start empty so a template can iterate them without null checks; the Has flags
		/// are separate settable properties and are not derived from these lists.
		/// </summary>
		public ApTransactionEmailDetail()
		{
			ValidBatches = new List<ApTransactionBatchDetail>();
			InvalidBatches = new List<ApTransactionBatchDetail>();
			FailedInvoices = new List<FailedInvoiceDetail>();
		}

		public string ExtractionDate { get; set; }
		public int OrganizationId { get; set; }
		public string OrganizationName { get; set; }
		public bool HasValidInvoiceBatch { get; set; }
		public bool HasInvalidInvoiceBatch { get; set; }
		public bool HasFailedInvoices { get; set; }
		public List<ApTransactionBatchDetail> ValidBatches { get; set; }
		public List<ApTransactionBatchDetail> InvalidBatches { get; set; }
		public List<FailedInvoiceDetail> FailedInvoices { get; set; }
	}
}
