/*
 * Sync settings for the service side: invoice lines to GL and job cost targets, master vendors,
 * jobs and commitments, and insurance. Most entries are plain SyncOptions, while two derived types
 * add fields. JobCostCsvSyncOptions adds default category and account numbers.
 * InsuranceSyncOptions adds switches and display names for insurance data.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage300Cre.ConfigModels {
    public class Sage300CreServiceSyncConfig : ConfigBase {
        [Title("Sync ApInvoice Lines to Sdb Process Transaction Batches")]
        public SyncOptions ConfApInvoiceLineToGlTransactionSyncOptions { get; set; }
	    [Title("Sync ApInvoice Virtual Lines to Job Cost Csv")]
        public SyncOptions ConfApInvoiceLineToSdbJobCostCsvSyncOptions { get; set; }
		/// <summary>
		/// Unlike its neighbours, this entry is typed JobCostCsvSyncOptions, so it also carries the
		/// default category, debit and credit values.
		/// </summary>
		[Title("Sync ApInvoice Lines to GL Process Batches")]
        public JobCostCsvSyncOptions ConformedApInvoiceLineToSdbGlProcessBatchSyncOptions { get; set; }
        [Title("Sync Ap Master Vendors")]
        public SyncOptions VendorSyncOptions { get; set; }
        [Title("Sync JC Master Jobs")]
        public SyncOptions JobSyncOptions { get; set; }
        [Title("Sync JC Master Commitments")]
        public SyncOptions CommitmentSyncOptions { get; set; }
        [Title("Sync Insurance")]
        public InsuranceSyncOptions InsuranceSyncOptions { get; set; }
    }

    /// <summary>
    /// Extends SyncOptions with fallback codes; all three are strings and stay null until set.
    /// </summary>
    public class JobCostCsvSyncOptions : SyncOptions {
        [Title("Default Category Code")]
        public string DefaultCategoryCode { get; set; }
        [Title("Default Debit Account Number")]
        public string DefaultDebitAccount { get; set; }
        [Title("Default Credit Account Number")]
        public string DefaultCreditAccount { get; set; }
    }

    /// <summary>
    /// The two coverage switches are nullable, but the subcontract policy switch is a plain bool
    /// that defaults to false.
    /// </summary>
    public class InsuranceSyncOptions : SyncOptions {
        [Title("Sync Vendor Insurance Coverage Sets?")]
        public bool? VendorInsuranceCoverageSetSyncOptions { get; set; }
        [Title("Sync Vendor Insurance Coverages?")]
        public bool? VendorInsuranceCoverageSyncOptions { get; set; }
        [Title("Sync Subcontract Insurance Policies into Commitments?")]
        public bool SubcontractInsurancePolicySyncOptions  { get; set; }
        [Title("Custom Insurance Names")]
        public CustomInsuranceNames CustomInsuranceNames { get; set; }
        /// <summary>
        /// The description states the default shown to users, but nothing here assigns it, so the
        /// property is null until set; the same holds for AdditionalString and the custom names
        /// below.
        /// </summary>
        [Title("Compliance String")]
		[Description("Default is \"Compliant\"")]
        public string ComplianceString  { get; set; }
        [Title("Additional (Non-required Policy) String")]
		[Description("Default is \"Additional\"")]
        public string AdditionalString { get; set; }
    }

    public class CustomInsuranceNames {
        [Title("Custom 1 Insurance Type Name")]
		[Description("Default is \"Custom 1\"")]
        public string Custom1Name { get; set; }
        [Title("Custom 2 Insurance Type Name")]
		[Description("Default is \"Custom 2\"")]
        public string Custom2Name { get; set; }
    }    
}
