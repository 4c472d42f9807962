/*
 * Extends the shared CSV output settings with three switches that choose which groups of AP
 * invoices are included in the generated import file.
 */
using System.Linq;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class ApInvoiceCsvDownloadOptions : CsvDownloadOptions
    {
        [Description("Send AP Invoices created from Concur SAE Expenses")]
        public bool SAEExpenseInvoices { get; set; }
        [Description("Send Vendor Invoice Import file created from Concr PRAE Invoices")]
        public bool PRAEInvoices { get; set; }
        [Description("Send Other AP Invoices.")]
        public bool OtherInvoices { get; set; }
    }
}
