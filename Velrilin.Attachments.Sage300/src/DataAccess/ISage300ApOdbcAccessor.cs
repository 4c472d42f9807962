/*
 * Accounts-payable data-access contract that reads invoices, invoice batches, invoice
 * distributions, vendors and accounting periods, checks that an expense account or tax group
 * exists, and writes an invoice's file links. Only the file-link update is asynchronous; every
 * read and check is synchronous.
 */
using Velrilin.Attachments.Sage300.DataAccess.DatabaseModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.DataAccess
{
    public interface ISage300ApOdbcAccessor
    {
        Invoice GetInvoice(string invoiceId, string vendor);
        IEnumerable<Invoice> GetInvoices();

        InvoiceBatch GetInvoiceBatch(string batch, string applicationOfOrigin);
        IEnumerable<InvoiceBatch> GetInvoiceBatches();

        /// <summary>
        /// Takes vendor before invoiceId, the reverse of GetInvoice; both are strings, so a swapped
        /// call still compiles.
        /// </summary>
        IEnumerable<DistributionsInvoiceLineItem> GetInvoiceDistributions(string vendor, string invoiceId);

        Task UpdateInvoiceFileLinks(Invoice invoice);

        IEnumerable<VendorModel> GetVendors();
        VendorModel GetVendor(string vendors);

        IEnumerable<AccountingPeriodFromDb> GetAccountingPeriods();
        bool ExpenseAccountExists(string account);
        bool TaxGroupExists(string taxGroup);
    }
}
