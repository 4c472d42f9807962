/*
 * Lists the sync settings for each Sage 100 Contractor object kind in the conformed synchronizer.
 * Every property is a SyncOptions value with its own Title, and none of them has a default, so a
 * section left out of the configuration stays null. The property names do not follow one pattern:
 * some end in Options and others in SyncOptions.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage100Contractor.ConfigModels
{
    public class Sage100ContractorConformedSyncConfig : ConfigBase
    {
        [Title("Sync Options for: ARInvoices")]
        public SyncOptions ARInvoiceOptions { get; set; }

        [Title("Sync Options for: CreditMemos")]
        public SyncOptions CreditMemoOptions { get; set; }

        [Title("Sync Options for: Clients")]
        public SyncOptions ClientOptions { get; set; }

        [Title("Sync Options for: StandardCostCodes")]
        public SyncOptions StandardCostCodeOptions { get; set; }

        [Title("Sync Options for: CostCodes")]
        public SyncOptions CostCodeOptions { get; set; }

        [Title("Sync Options for: JobCostCodes")]
        public SyncOptions JobCostCodeOptions { get; set; }

        [Title("Sync Options for: CostTypes")]
        public SyncOptions CostTypeOptions { get; set; }

        [Title("Sync Options for: Employees")]
        public SyncOptions EmployeeOptions { get; set; }

        [Title("Sync Options for: Equipment")]
        public SyncOptions EquipmentOptions { get; set; }

        [Title("Sync Options for: Jobs")]
        public SyncOptions JobOptions { get; set; }

        [Title("Sync Options for: ApInvoices")]
        public SyncOptions ApInvoiceSyncOptions { get; set; }

        [Title("Sync Options for: Vendors")]
        public SyncOptions VendorOptions { get; set; }

        [Title("Sync Options for: Ledger Accounts")]
        public SyncOptions LedgerAccountSyncOptions { get; set; }

        /// <summary>
        /// This setting's title names two object kinds rather than one, unlike the others.
        /// </summary>
        [Title("Tax Districts -> Tax Rates")]
        public SyncOptions TaxDistrictsToTaxRates { get; set; }

        [Title("Accounts Payable Payment Sync Options")]
        public SyncOptions ApPaymentSyncOptions { get; set; }

        [Title("Accounts Receivable Payment Sync Options")]
        public SyncOptions ArPaymentSyncOptions { get; set; }

        [Title("Subcontract Sync Options")]
        public SyncOptions SubcontractSyncOptions { get; set; }

        [Title("Purchase Order Sync Options")]
        public SyncOptions PurchaseOrderSyncOptions { get; set; }

        [Title("Job Phase Sync Options")]
        public SyncOptions JobPhaseSyncOptions { get; set; }

        /// <summary>
        /// The property name uses a capital C in SubContract, while the Subcontract property above
        /// uses a lower-case c.
        /// </summary>
        [Title("Subcontract Change Order Sync Options")]
        public SyncOptions SubContractChangeOrderOptions { get; set; }
    }
}
