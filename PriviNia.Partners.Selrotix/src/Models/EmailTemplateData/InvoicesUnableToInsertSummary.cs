/*
 * Lists, per organization, the invoices that could not be inserted, each identified by its
 * ServiceDbId and number; Invoices starts as an empty list.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.Models.EmailTemplateData
{
    public class InvoicesUnableToInsertSummary
    {
        public string OrganizationName { get; set; }
        public int OrganizationId { get; set; }

        public List<UnableToInsertInvoiceRecord> Invoices { get; set; } = new List<UnableToInsertInvoiceRecord>();
    }

    public class UnableToInsertInvoiceRecord
    {
        public int ServiceDbId { get; set; }
        public string Number { get; set; }
    }
}
