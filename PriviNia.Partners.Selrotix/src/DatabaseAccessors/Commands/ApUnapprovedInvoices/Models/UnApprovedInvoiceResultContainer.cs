/*
 * Holds one insert outcome: a success flag, the invoice concerned, and any error messages.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Models
{
	public class UnApprovedInvoiceResultContainer
	{
		public bool SuccessfullyInserted { get; set; }
		public CreateApUnapprovedInvoiceRequest ApUnapprovedInvoice { get; set; }
		public List<string> Errors { get; set; }
	}
}
