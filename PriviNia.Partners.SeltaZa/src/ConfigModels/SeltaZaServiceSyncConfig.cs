/*
 * Per-record-type sync options for the service sync, covering vendors, customers, job cost,
 * revenue transactions, AR invoices and the CSV imports, plus two debug settings.
 */
using System.Linq;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class SeltaZaServiceSyncConfig : ConfigBase
    {
        // Vendor Sync Options
        [Title("Vendor Sync Options")]
        public VendorServiceSyncOptions VendorSyncOptions { get; set; }

        // Customer Sync Options
        [Title("Customer Sync Options")]
        public SyncOptions CustomerSyncOptions { get; set; }

        // JobCost Sync Options
        [Title("Job Cost Sync Options")]
        public JobCostServiceSyncOptions JobCostSyncOptions { get; set; }
        /// <summary>
        /// Reuses JobCostServiceSyncOptions, so revenue transactions get their own default debit
        /// and credit GL accounts, separate from job cost.
        /// </summary>
        [Title("Revenue Transaction Sync Options")]
        public JobCostServiceSyncOptions RevenueTransactionSyncOptions { get; set; }
        [Title("AR Invoice Sync Options")]
        public SyncOptions ArInvoiceSyncOptions { get; set; }
        /// <summary>
        /// Typed as ApInvoiceServiceSyncOptions, which adds default GL, prepaid and line item
        /// script settings to the base options.
        /// </summary>
        [Title("AP Invoice Sync Options"), Description("Csv Import: Sync Ap Inoices and Ap Invoice Details")]
        public ApInvoiceServiceSyncOptions ApInvoiceCsvImportSyncOptions { get; set; }
        [Title("Csv Import: Sync Pre Time Cards")]
        public SyncOptions PretimeCardCsvImportOptions { get; set; }
        [Title("Csv Import: Sync Scale Tickets")]
        public SyncOptions ScaleTicketCsvSyncOptions { get; set; }

        /// <summary>
        /// Debug switch: when on, transaction date data is loaded from production so it can be
        /// tested in a development environment.
        /// </summary>
        [Title("Valrato needs tran date data to test their data in dev. Turning this on will load that data from prod.")]
        public bool DebugLoadTranDatesForValrato { get; set; }
        [Title("Even worse than the other thing.")]
        public string DebugReaderPassword { get; set; }
    }
}
