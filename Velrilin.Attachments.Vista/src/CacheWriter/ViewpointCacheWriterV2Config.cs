/*
 * Holds cache-writer settings split into one nested object per module: job cost, accounts payable,
 * headquarters, payroll, general ledger, purchase order, equipment and accounts receivable. Each
 * module object is mostly a set of bool upload switches, one per source table named in its Title.
 * Job phases and AR invoices instead take their own reader config types from the DataReaders
 * namespaces. The root only links these groups. A module property left unassigned is null and
 * every bool defaults to false, so anything not set reads as off.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.AR;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    /// <summary>
    /// Extends CacheWriterConfig with one property per module; the nested classes below are the
    /// types of those properties.
    /// </summary>
    public class ViewpointCacheWriterV2Config : CacheWriterConfig
    {
        /// <summary>
        /// JC Module Configuration
        /// </summary>
        [Title("JC Module Configuration")]
        public JobCostModuleConfig JcModuleConfig { get; set; }

        /// <summary>
        /// AP Module Configuration
        /// </summary>
        [Title("AP Module Configuration")]
        public AccountsPayableModuleConfig ApModuleConfig { get; set; }

        [Title("HQ Module Configuration")]
        public HeadquartersModuleConfig HqModuleConfig { get; set; }

        [Title("PR Module Configuration")]
        public PayrollModuleConfig PrModuleConfig { get; set; }

        [Title("GL Module Configuration")]
        public GeneralLedgerModuleConfig GlModuleConfig { get; set; }

        [Title("PO Module Configuration")]
        public PurchaseOrderModuleConfig PoModuleConfig { get; set; }

        [Title("EM Module Configuration")]
        public EquipmentModuleConfig EmModuleConfig { get; set; }

        /// <summary>
        /// AR Module Configuration
        /// </summary>
        [Title("AR Module Configuration")]
        public AccountsReceivableModuleConfig ArModuleConfig { get; set; }

        /// <summary>
        /// The AR module has four plain switches plus an invoice entry whose options come from
        /// InvoiceDataReaderConfig. This makes invoice settings richer than a single on/off flag.
        /// </summary>
        public class AccountsReceivableModuleConfig
        {
            /// <summary>
            /// ARCM -> Viewpoint/ar/1/customers
            /// </summary>
            [Title("Upload Customers (ARCM)")]
            public bool UploadCustomers { get; set; }

            /// <summary>
            /// ARRT -> Viewpoint/ar/1/receivable_types
            /// </summary>
            [Title("Upload Receivable Types (ARRT)")]
            public bool UploadReceivableTypes { get; set; }

            /// <summary>
            /// ARMC -> Viewpoint/ar/1/distribution_codes
            /// </summary>
            [Title("Upload Distribution Codes (ARMC)")]
            public bool UploadDistributionCodes { get; set; }

            /// <summary>
            /// ARCN -> Viewpoint/ar/1/credit_notes
            /// </summary>
            [Title("Upload Credit Notes (ARCN)")]
            public bool UploadCreditNotes { get; set; }

            /// <summary>
            /// ARTH -> Viewpoint/ar/1/invoices
            /// </summary>
            [Title("AR Invoices Upload Options (ARTH/ARTL)")]
            public InvoiceDataReaderConfig UploadArInvoices { get; set; }
        }

        /// <summary>
        /// Job cost switches. Job phases alone take a JobPhaseDataReaderConfig instead of a bool,
        /// so their options live in that type.
        /// </summary>
        public class JobCostModuleConfig
        {
            /// <summary>
            /// Each bool in this group is false unless the configuration sets it, so an empty JC
            /// section leaves every JC switch off.
            /// </summary>
            [Title("Upload Jobs (JCJM)")]
            public bool UploadJobs { get; set; }

            [Title("Upload Contracts (JCCM)")]
            public bool UploadContractMasters { get; set; }

            [Title("Upload Original Estimates (JCCH)")]
            public bool UploadOriginalEstimates { get; set; }

            [Title("Upload Cost Types (JCCT)")]
            public bool UploadCostTypes { get; set; }

            [Title("Upload Phase Masters (JCPC)")]
            public bool UploadPhaseMasters { get; set; }

            [Title("Upload Departments (JCDM)")]
            public bool UploadDepartments { get; set; }

            [Title("Upload Project Managers (JCMP)")]
            public bool UploadProjectManagers { get; set; }

            [Title("Upload Job Phases (JCJP)")]
            public JobPhaseDataReaderConfig JobPhaseConfig { get; set; }

            /// <summary>
            /// Several modules each have their own switch naming the HQBC table: JC batches here,
            /// PR batches, AP batch controls, PO batches and HQ batch controls. The class keeps
            /// them independent, so enabling one does not enable the others.
            /// </summary>
            [Title("Upload JC Batches (HQBC)")]
            public bool UploadJobCostBatches { get; set; }

            [Title("Upload Cost to Completes (eSub specific)")]
            public bool UploadCostToCompletes { get; set; }
        }

        /// <summary>
        /// General ledger switches. The three chart-of-accounts flags are separate, so parts and
        /// instances can be turned on without the accounts themselves.
        /// </summary>
        public class GeneralLedgerModuleConfig
        {
            [Title("Upload Chart of Accounts (GLAC)")]
            public bool UploadChartOfAccounts { get; set; }

            [Title("Upload Chart of Accounts Parts (GLPD)")]
            public bool UploadAccountParts { get; set; }

            [Title("Upload Chart of Accounts Instances (GLPI)")]
            public bool UploadAccountInstances { get; set; }

            [Title("Upload GL-module specific company parameters (GLCO)")]
            public bool UploadCompanyParameters { get; set; }
        }

        public class PayrollModuleConfig
        {
            [Title("Upload PR Batches (HQBC)")]
            public bool UploadPayrollBatches { get; set; }

            [Title("Upload Employees (PREM)")]
            public bool UploadEmployees { get; set; }

            [Title("Upload Race Codes (PRRC)")]
            public bool UploadRaceCodes { get; set; }

            [Title("Upload Departments (PRDP)")]
            public bool UploadDepartments { get; set; }

            /// <summary>
            /// Timecard batch entries (PRTB) and timecard entries (PRTH) are separate switches;
            /// TimecardEntryConfig below covers the latter.
            /// </summary>
            [Title("Upload Timecard Batch Entries (PRTB)")]
            public bool UploadTimecardBatchEntries { get; set; }

            [Title("Upload Earning Codes (PREC)")]
            public bool UploadEarningCodes { get; set; }

            [Title("Upload Craft Classes (PRCC)")]
            public bool UploadCraftClasses { get; set; }

            [Title("Upload PR-module specific company parameters (PRCO)")]
            public bool UploadCompanyParameters { get; set; }

            /// <summary>
            /// Despite its config-style name, this property is a plain bool switch like the others
            /// in the group, not a config object.
            /// </summary>
            [Title("Upload Timecard Entries (PRTH)")]
            public bool TimecardEntryConfig { get; set; }
        }

        /// <summary>
        /// AP switches. Posted invoices, batch-table invoices and batch control records are
        /// separate flags, so each source is chosen on its own.
        /// </summary>
        public class AccountsPayableModuleConfig
        {
            [Title("Upload vendors (APVM)")]
            public bool UploadVendors { get; set; }

            [Title("Upload AP invoices (APTH/APTL)")]
            public bool UploadApInvoices { get; set; }

            [Title("Upload AP invoices from the batch tables (APHB/APLB")]
            public bool UploadApInvoiceBatches { get; set; }

            [Title("Upload AP Invoice batches control records (HQBC)")]
            public bool UploadApInvoiceBatchControls { get; set; }
        }

        /// <summary>
        /// Headquarters switches, the largest group. Each flag is independent and defaults to
        /// false, so a flag added here stays off until it is set.
        /// </summary>
        public class HeadquartersModuleConfig
        {
            [Title("Upload Reviewers (HQRP)")]
            public bool UploadReviewers { get; set; }

            [Title("Upload Frequencies (HQFC)")]
            public bool UploadFrequencies { get; set; }

            /// <summary>
            /// The Title names HQCO. The GL, PR and EM groups each have their own company-parameter
            /// switch for that module's table (GLCO, PRCO, EMCO), independent of this one.
            /// </summary>
            [Title("Upload Companies (HQCO)")]
            public bool UploadCompanies { get; set; }

            [Title("Upload Project Status Codes (vHQProjectStatusCodes)")]
            public bool UploadProjectStatusCodes { get; set; }

            [Title("Upload Tax Codes (HQTX)")]
            public bool UploadTaxCodes { get; set; }

            [Title("Upload Countries (bHQCountry)")]
            public bool UploadCountries { get; set; }

            [Title("Upload Earn Types (HQET)")]
            public bool UploadEarnTypes { get; set; }

            [Title("Upload Reason Codes (HQRC)")]
            public bool UploadReasonCodes { get; set; }

            [Title("Upload Reviewer Groups (HQRG)")]
            public bool UploadReviewerGroups { get; set; }

            [Title("Upload Groups (HQGP)")]
            public bool UploadGroups { get; set; }

            [Title("Upload Hold Codes (HQHC)")]
            public bool UploadHoldCodes { get; set; }

            [Title("Upload Roles (vHQRoles)")]
            public bool UploadRoles { get; set; }

            [Title("Upload Contacts (vHQContact)")]
            public bool UploadContacts { get; set; }

            [Title("Upload SMSA Codes (HQSM)")]
            public bool UploadSmsaCodes { get; set; }

            [Title("Upload Standard Notes (HQNT)")]
            public bool UploadStandardNotes { get; set; }

            [Title("Upload Units of Measure (HQUM)")]
            public bool UploadUnitsOfMeasure { get; set; }

            [Title("Upload Material Categories (HQMC)")]
            public bool UploadMaterialCategories { get; set; }

            [Title("Upload Payment Terms (HQPT)")]
            public bool UploadPaymentTerms { get; set; }

            [Title("Upload Insurance Codes (HQIC)")]
            public bool UploadInsuranceCodes { get; set; }

            [Title("Upload Liability Types (HQLT)")]
            public bool UploadLiabilityTypes { get; set; }

            [Title("Upload Compliance Groups (HQCG)")]
            public bool UploadComplianceGroups { get; set; }

            [Title("Upload Batch Controls (HQBC)")]
            public bool UploadBatchControls { get; set; }

            [Title("Upload Compliance Codes (HQCP)")]
            public bool UploadComplianceCodes { get; set; }
        }

        /// <summary>
        /// Purchase order switches: posted orders, batch entries and HQBC batch records are three
        /// independent flags.
        /// </summary>
        public class PurchaseOrderModuleConfig
        {
            [Title("Upload Purchase Orders (POHD/POIT)")]
            public bool UploadPurchaseOrders { get; set; }

            [Title("Upload Purchase Order Batches (POHB/POIB)")]
            public bool UploadPurchaseOrderBatchEntries { get; set; }

            [Title("Upload PO batches (HQBC)")]
            public bool UploadPurchaseOrderBatches { get; set; }
        }

        /// <summary>
        /// Equipment switches. Each of the six is a separate bool, so equipment, company
        /// parameters, categories, departments, cost types and cost codes can be turned on one by
        /// one.
        /// </summary>
        public class EquipmentModuleConfig
        {
            [Title("Upload Equipment (EMEM)")]
            public bool UploadEquipment { get; set; }

            [Title("Upload EM-module specific company parameters (EMCO)")]
            public bool UploadCompanyParameters { get; set; }

            [Title("Upload Equipment Categories (EMCM)")]
            public bool UploadEquipmentCategories { get; set; }

            /// <summary>
            /// The name UploadDepartments is shared with the JC and PR groups; the enclosing class
            /// decides which department table is meant.
            /// </summary>
            [Title("Upload Equipment Departments (EMDM)")]
            public bool UploadDepartments { get; set; }

            [Title("Upload Equipment Cost Types (EMCM)")]
            public bool UploadCostTypes { get; set; }

            [Title("Upload Equipment Cost Codes (EMCX)")]
            public bool UploadCostCodes { get; set; }

        }

    }
}
