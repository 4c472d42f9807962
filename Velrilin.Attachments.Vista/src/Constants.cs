/*
 * Central table of route strings for data objects and actions, grouped by module, plus
 * cache-writer names, a custom-fields key, a SQL timeout and an error message. Older routes are
 * flat constants named after module and verb; the JC2, PM1, PR2 and SL1 classes nest one static
 * class per resource, each with an ObjectCacheEndpoint and sometimes CacheChanges or Action
 * routes. Every route is a full literal rather than being built from ApiRoot, so changing a module
 * root means editing every string beneath it; for example, PR2.Employees.ObjectCacheEndpoint is
 * the PR2 ApiRoot with "/employees" typed out after it.
 */
namespace Velrilin.Attachments.Vista
{
    public static class Constants
    {

        /// <summary>
        /// Reserved key for custom fields. Because it is a const, its value is compiled into any
        /// assembly that reads it, so changing it only takes effect there once those assemblies are
        /// rebuilt; this holds for every const in the file.
        /// </summary>
        public const string CustomFieldsKey = "__custom_fields";

        #region PR DATA OBJECT CONSTANTS
        /// <summary>
        /// PR version-1 employee routes share one "employee" prefix and differ only in their final
        /// segment: updatestatus, update or create.
        /// </summary>
        public const string PrEmployeeUpdateStatusDataObjectUrl = "Viewpoint/pr/1/employee/updatestatus";
        public const string PrEmployeeUpdateDataObjectUrl = "Viewpoint/pr/1/employee/update";
        public const string PrEmployeeCreateDataObjectUrl = "Viewpoint/pr/1/employee/create";

        /// <summary>
        /// Timecard entry batch routes are also under pr/1 and have only create and update verbs.
        /// </summary>
        public const string TimecardEntryBatchCreateDataObjectUrl = "Viewpoint/pr/1/timecardEntryBatch/create";
        public const string TimecardEntryBatchUpdateDataObjectUrl = "Viewpoint/pr/1/timecardEntryBatch/update";
        #endregion


        #region JC DATA OBJECT CONSTANTS
        /// <summary>
        /// Material-usage routes under jc/1; the matching batch routes, create_mat_use and
        /// post_mat_use, are in the JC batch region below.
        /// </summary>
        public const string MaterialUsageCreateDataObjectUrl = "Viewpoint/jc/1/materialusage/create";
        public const string MaterialUsageUpdateDataObjectUrl = "Viewpoint/jc/1/materialusage/update";

        /// <summary>
        /// For job master, the creation verb is createfull rather than create, alongside update and
        /// updatestatus.
        /// </summary>
        public const string JobMasterCreateFullDataObjectUrl = "Viewpoint/jc/1/jobmaster/createfull";
        public const string JobMasterUpdateDataObjectUrl = "Viewpoint/jc/1/jobmaster/update";
        public const string JobMasterUpdateStatusDataObjectUrl = "Viewpoint/jc/1/jobmaster/updatestatus";

        /// <summary>
        /// Job phase routes use the singular, underscored segment job_phase, unlike jobmaster and
        /// contractmaster.
        /// </summary>
        public const string JobPhaseCreateDataObjectUrl = "Viewpoint/jc/1/job_phase/create";
        public const string JobPhaseUpdateDataObjectUrl = "Viewpoint/jc/1/job_phase/update";

        public const string ContractCreateDataObjectUrl = "Viewpoint/jc/1/contractmaster/create";
        public const string ContractUpdateDataObjectUrl = "Viewpoint/jc/1/contractmaster/update";

        /// <summary>
        /// OriginalEstimateDataObjectUrl is the bare resource route; the three routes after it add
        /// create, update and update_many to that route, each written out in full.
        /// </summary>
        public const string OriginalEstimateDataObjectUrl = "Viewpoint/jc/1/originalestimates";
        public const string OriginalEstimateCreateDataObjectUrl = "Viewpoint/jc/1/originalestimates/create";
        public const string OriginalEstimateUpdateDataObjectUrl = "Viewpoint/jc/1/originalestimates/update";
        public const string OriginalEstimateUpdateManyDataObjectUrl = "Viewpoint/jc/1/originalestimates/update_many";

        /// <summary>
        /// JC2 uses the nested per-resource layout for jc/2, but here JobPhases has only an upsert
        /// action; the jc.v2 Constants class holds a larger set of jc/2 routes under a different
        /// prefix.
        /// </summary>
        public static class JC2
        {
            public const string ApiRoot = "Viewpoint/jc/2";
            /// <summary>
            /// Formed as ApiRoot followed by " Cache Writer"; PM1, PR2 and SL1 follow the same
            /// pattern.
            /// </summary>
            public const string CacheWriterName = "Viewpoint/jc/2 Cache Writer";

            public static class Contracts
            {
                public const string ObjectCacheEndpoint = "Viewpoint/jc/2/contracts";
            }

            public static class JobPhases
            {
                public const string ObjectCacheEndpoint = "Viewpoint/jc/2/job_phases";

                public static class Action
                {
                    public const string UpsertEndpoint = "Viewpoint/jc/2/job_phases/upsert";
                }
            }
        }
        #endregion

        #region AP DATA OBJECT CONSTANTS

        /// <summary>
        /// AP version-1 vendor routes, with create and update only.
        /// </summary>
        public const string VendorCreateDataObjectUrl = "Viewpoint/ap/1/vendor/create";
        public const string VendorUpdateDataObjectUrl = "Viewpoint/ap/1/vendor/update";
        #endregion

        #region Payroll Batch Post And Create
        /// <summary>
        /// Payroll batch routes pair create with post, the same pairing used by the AP, JC and PO
        /// batch routes below.
        /// </summary>
        public const string PrBatchCreateDataObjectUrl = "Viewpoint/pr/1/batch/create";
        public const string PrBatchPostDataObjectUrl = "Viewpoint/pr/1/batch/post";
        #endregion

        #region AP Batch Post And Create
        /// <summary>
        /// AP batch routes sit under trans_entry_batch rather than batch.
        /// </summary>
        public const string ApBatchCreateDataObjectUrl = "Viewpoint/ap/1/trans_entry_batch/create";
        public const string ApBatchPostDataObjectUrl = "Viewpoint/ap/1/trans_entry_batch/post";
        #endregion

        #region JC Batch Post And Create
        /// <summary>
        /// JC batch routes exist only for material use: create_mat_use and post_mat_use.
        /// </summary>
        public const string JcBatchCreateDataObjectUrl = "Viewpoint/jc/1/batch/create_mat_use";
        public const string JcBatchPostDataObjectUrl = "Viewpoint/jc/1/batch/post_mat_use";
        #endregion

        #region AP Transaction Entry Add Invoice
        /// <summary>
        /// Invoice add goes through transactionentry, which is a separate segment from
        /// trans_entry_batch above.
        /// </summary>
        public const string TransactionEntryAddInvoiceDataObjectUrl = "Viewpoint/ap/1/transactionentry/add_invoice";
        #endregion


        #region PM
        /// <summary>
        /// PM version-1 resources each define only an ObjectCacheEndpoint, with no CacheChanges
        /// paths or Action routes.
        /// </summary>
        public static class PM1
        {
            public const string ApiRoot = "Viewpoint/pm/1";
            public const string CacheWriterName = "Viewpoint/pm/1 Cache Writer";

            public static class CompanyParameters
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pm/1/company_parameters";
            }

            public static class FirmContacts
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pm/1/firm_contacts";
            }

            public static class FirmTypes
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pm/1/firm_types";
            }

            public static class Firms
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pm/1/firms";
            }

            public static class ProjectBudgets
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pm/1/project_budgets";
            }

            public static class ProjectFirms
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pm/1/project_firms";
            }
        }

        #endregion

        #region PR2

        /// <summary>
        /// Besides ApiRoot and CacheWriterName, PR2 defines ActionProcessorName and
        /// CacheChangesRoot, and each of its resources pairs an ObjectCacheEndpoint with a
        /// CacheChanges path.
        /// </summary>
        public static class PR2
        {
            public const string ApiRoot = "Viewpoint/pr/2";
            public const string CacheWriterName = "Viewpoint/pr/2 Cache Writer";
            public const string ActionProcessorName = "Viewpoint/pr/2 Action Processor";
            /// <summary>
            /// CacheChangesRoot has no module-name prefix and puts "data" after the version; each
            /// CacheChanges below is this root, a slash and the resource segment, for example
            /// "pr/2/data" plus "/crafts" gives "pr/2/data/crafts".
            /// </summary>
            public const string CacheChangesRoot = "pr/2/data";

            public static class CompanyParameters
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/company_parameters";
                public const string CacheChanges = "pr/2/data/company_parameters";
            }

            public static class Crafts
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/crafts";
                public const string CacheChanges = "pr/2/data/crafts";
            }

            public static class DednLiabCodes
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/dedn_liab_codes";
                public const string CacheChanges = "pr/2/data/dedn_liab_codes";
            }

            public static class Departments
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/departments";
                public const string CacheChanges = "pr/2/data/departments";
            }

            public static class EarningCodes
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/earning_codes";
                public const string CacheChanges = "pr/2/data/earning_codes";
            }

            public static class Employees
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/employees";
                public const string CacheChanges = "pr/2/data/employees";
            }

            public static class PayPeriods
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/pay_periods";
                public const string CacheChanges = "pr/2/data/pay_periods";
            }

            public static class RaceCodes
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/race_codes";
                public const string CacheChanges = "pr/2/data/race_codes";
            }

            /// <summary>
            /// Time batch entries add one action, add_job, beside their cache routes.
            /// </summary>
            public static class TimeBatchEntries
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/time_batch_entries";
                public const string CacheChanges = "pr/2/data/time_batch_entries";

                public static class Action
                {
                    public const string AddJobEndpoint = "Viewpoint/pr/2/time_batch_entries/add_job";
                }
            }

            /// <summary>
            /// Time batches add one action, add, beside their cache routes.
            /// </summary>
            public static class TimeBatches
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/time_batches";
                public const string CacheChanges = "pr/2/data/time_batches";

                public static class Action
                {
                    public const string AddEndpoint = "Viewpoint/pr/2/time_batches/add";
                }
            }

            /// <summary>
            /// Time entries have cache routes only, with no Action class.
            /// </summary>
            public static class TimeEntries
            {
                public const string ObjectCacheEndpoint = "Viewpoint/pr/2/time_entries";
                public const string CacheChanges = "pr/2/data/time_entries";
            }

        }
        #endregion

        #region SL
        /// <summary>
        /// SL version-1 resources define cache endpoints only. Two segments differ from their class
        /// names: ChangeOrderBatchEntries maps to co_batch_entries and SubcontractBatchEntries maps
        /// to sl_batch_entries.
        /// </summary>
        public static class SL1
        {
            public const string ApiRoot = "Viewpoint/sl/1";
            public const string CacheWriterName = "Viewpoint/sl/1 Cache Writer";

            public static class Addons
            {
                public const string ObjectCacheEndpoint = "Viewpoint/sl/1/addons";
            }

            public static class ChangeOrderBatchEntries
            {
                public const string ObjectCacheEndpoint = "Viewpoint/sl/1/co_batch_entries";
            }

            public static class ChangeOrderBatches
            {
                public const string ObjectCacheEndpoint = "Viewpoint/sl/1/change_order_batches";
            }

            public static class ChangeOrders
            {
                public const string ObjectCacheEndpoint = "Viewpoint/sl/1/change_orders";
            }

            public static class CompanyParameters
            {
                public const string ObjectCacheEndpoint = "Viewpoint/sl/1/company_parameters";
            }

            public static class Compliances
            {
                public const string ObjectCacheEndpoint = "Viewpoint/sl/1/compliances";
            }

            public static class SubcontractBatchEntries
            {
                public const string ObjectCacheEndpoint = "Viewpoint/sl/1/sl_batch_entries";
            }

            public static class SubcontractBatches
            {
                public const string ObjectCacheEndpoint = "Viewpoint/sl/1/subcontract_batches";
            }

            public static class Subcontracts
            {
                public const string ObjectCacheEndpoint = "Viewpoint/sl/1/subcontracts";
            }
        }
        #endregion

        /// <summary>
        /// The AR customer add action stands alone, outside any region or nested class.
        /// </summary>
        public const string ar_1_customers_add_action = "Viewpoint/ar/1/customers/add";

        #region AP PURCHASE ORDER
        /// <summary>
        /// PO routes under po/1: add, update and remove act on po_batch_entries, while post and
        /// create act on po_batch.
        /// </summary>
        public const string AddPurchaseOrderEntryDataObjectUrl = "Viewpoint/po/1/po_batch_entries/add";
        public const string UpdatePurchaseOrderEntryDataObjectUrl = "Viewpoint/po/1/po_batch_entries/update";
        public const string RemovePoBatchEntryDataObjectUrl = "Viewpoint/po/1/po_batch_entries/remove";
        public const string PoBatchPostDataObjectUrl = "Viewpoint/po/1/po_batch/post";
        public const string PoBatchCreateDataObjectUrl = "Viewpoint/po/1/po_batch/create";
        #endregion

        #region JC CHANGE ORDER
        /// <summary>
        /// JC change-order creation under jc/1; the jc/2 change-order routes are in jc.v2
        /// Constants.change_orders.
        /// </summary>
        public const string JcBatchChangeOrderCreateActionUrl = "Viewpoint/jc/1/change_order/create";
        #endregion

        #region ESUB
        /// <summary>
        /// Create route for linked jobs under the ciesub/1 segment.
        /// </summary>
        public const string eSubLinkedJobsCreateDataObjectUrl = "Viewpoint/ciesub/1/esublinkedjobs/create";
        #endregion

        /// <summary>
        /// 300 seconds is five minutes. That matches SqlCommand.CommandTimeout, which is measured
        /// in seconds, but the value must be multiplied by 1000 before it is passed to any API that
        /// takes milliseconds.
        /// </summary>
        public const int ViewpointDefaultSqlTimeout = 300; // Seconds

        /// <summary>
        /// Shared message for a lookup by key that finds no rows, so that every caller reports this
        /// case with the same text.
        /// </summary>
        public const string NoRecordFoundErrorMessage = "No records for provided key found in Vista DB";
    }
}
