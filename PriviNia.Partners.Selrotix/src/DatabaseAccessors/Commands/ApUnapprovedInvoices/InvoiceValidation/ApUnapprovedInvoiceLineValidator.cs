/*
 * Returns a new empty list of validation results for every invoice line and transaction, without
 * reading either argument or touching the database.
 */
using System.Collections.Generic;
using System.Data;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Models;
using PriviNia.Partners.Selrotix.DownloadValidators;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.InvoiceValidation
{
	public class ApUnapprovedInvoiceLineValidator
	{
		public IEnumerable<ValidationResult> Validate(ApUnapprovedInvoiceLine invoice, IDbTransaction trans)
		{
			return new List<ValidationResult>();
		}
	}
}
