/*
 * Route strings and related names for the vista/pr/2 API, with one nested class per resource. Each
 * class names its object cache endpoint, whose route text is ApiRoot plus mostly the class name in
 * snake case, e.g. DednLiabCodes becomes vista/pr/2/dedn_liab_codes. Every class except
 * EmployeeDailyTimes also names a CacheChanges path under CacheChangesRoot. Some classes add form,
 * table, source or procedure names, and an inner Action class lists routes that extend the object
 * cache endpoint by one segment. Values are const, so referencing assemblies keep compiled copies
 * until they are rebuilt.
 */
namespace Velrilin.Attachments.Vista.pr.v2
{
    #region current_endpoints

    public static class Constants
    {
        public const string ApiRoot = "vista/pr/2";
        public const string CacheWriterName = "vista/pr/2 Cache Writer";
        public const string ActionProcessorName = "vista/pr/2 Action Processor";
        /// <summary>
        /// Every CacheChanges path below starts with this text, e.g. pr/2/data/crews. It lacks the
        /// vista/ prefix that ApiRoot has.
        /// </summary>
        public const string CacheChangesRoot = "pr/2/data";

        /// <summary>
        /// This is the cache-only shape: an object cache endpoint and a CacheChanges path ending in
        /// the same resource segment, with no actions. Most resources here follow it.
        /// </summary>
        public static class ClassTemplates
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/class_templates";
            public const string CacheChanges = "pr/2/data/class_templates";
        }

        public static class Classes
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/classes";
            public const string CacheChanges = "pr/2/data/classes";
        }

        /// <summary>
        /// CompanyParameters here has a CacheChanges path, unlike company_parameters in the pm
        /// constants.
        /// </summary>
        public static class CompanyParameters
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/company_parameters";
            public const string CacheChanges = "pr/2/data/company_parameters";
        }

        public static class CraftTemplates
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/craft_templates";
            public const string CacheChanges = "pr/2/data/craft_templates";
        }

        public static class Crafts
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/crafts";
            public const string CacheChanges = "pr/2/data/crafts";
        }

        public static class Crews
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/crews";
            public const string CacheChanges = "pr/2/data/crews";
        }

        public static class DednLiabCodes
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/dedn_liab_codes";
            public const string CacheChanges = "pr/2/data/dedn_liab_codes";
        }

        public static class Departments
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/departments";
            public const string CacheChanges = "pr/2/data/departments";
        }

        public static class EarningCodes
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/earning_codes";
            public const string CacheChanges = "pr/2/data/earning_codes";
        }

        /// <summary>
        /// The only resource here without a CacheChanges path; it has just the cache endpoint and
        /// two action routes.
        /// </summary>
        public static class EmployeeDailyTimes
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/employee_daily_times";
            public static class Action
            {
                public const string AddEmployeeDailyTimesEndpoint = "vista/pr/2/employee_daily_times/add";
                public const string ChangeEmployeeDailyTimesEndpoint = "vista/pr/2/employee_daily_times/change";
            }
        }

        public static class EmployeeDednsLiabs
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/employee_dedn_liabs";
            public const string CacheChanges = "pr/2/data/employee_dedn_liabs";
            /// <summary>
            /// A Source value kept beside the routes; this text appears in no route.
            /// </summary>
            public const string Source = "PRED";
            public static class Action
            {
                public const string AddEmployeeDednLiabsEndpoint = "vista/pr/2/employee_dedn_liabs/add";
                /// <summary>
                /// The constant name has Dedns, but the route segment is employee_dedn_liabs,
                /// matching the cache endpoint.
                /// </summary>
                public const string ChangeEmployeeDednsLiabsEndpoint = "vista/pr/2/employee_dedn_liabs/change";
            }
        }

        public static class EmployeeLeaves
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/employee_leaves";
            public const string CacheChanges = "pr/2/data/employee_leaves";
        }

        /// <summary>
        /// Names two forms, the employee form and the additional direct deposit form, but gives a
        /// table name only for the direct deposit form.
        /// </summary>
        public static class Employees
        {
            public const string EmployeeFormName = "PREmpl";
            public const string AdtnlDirectDepositFormName = "PRDirDep";
            public const string AdtnlDirectDepositTableName = "PRDD";
            public const string ObjectCacheEndpoint = "vista/pr/2/employees";
            public const string CacheChanges = "pr/2/data/employees";
            public static class Action
            {
                public const string AddEmployeeEndpoint = "vista/pr/2/employees/add";
                public const string ChangeEmployeeEndpoint = "vista/pr/2/employees/change";
                /// <summary>
                /// Its segment is initialize_to_hr, the only route here whose text does not start
                /// with add, chg, change or rem.
                /// </summary>
                public const string InitializeHREmployeeEndpoint = "vista/pr/2/employees/initialize_to_hr";
                /// <summary>
                /// The direct deposit segments are abbreviated, e.g. rem_adtnl_direct_dep. Their
                /// constant names spell the words out, except for ChangeAdtnlDirectDepositEndpoint.
                /// </summary>
                public const string RemoveAdditionalDirectDepositsEndpoint = "vista/pr/2/employees/rem_adtnl_direct_dep";
                public const string AddAdditionalDirectDepositsEndpoint = "vista/pr/2/employees/add_adtnl_direct_dep";
                public const string ChangeAdtnlDirectDepositEndpoint = "vista/pr/2/employees/chg_adtnl_direct_dep";
            }
        }

        /// <summary>
        /// A separate cache from Employees, with its own employees_lite endpoint and CacheChanges
        /// path.
        /// </summary>
        public static class EmployeesLite
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/employees_lite";
            public const string CacheChanges = "pr/2/data/employees_lite";
        }
        public static class Groups
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/groups";
            public const string CacheChanges = "pr/2/data/groups";
        }
        public static class InsuranceCodes
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/insurance_codes";
            public const string CacheChanges = "pr/2/data/insurance_codes";
        }

        /// <summary>
        /// Carries a form name and a table name next to its single add route.
        /// </summary>
        public static class LeaveBatchEntries
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/leave_batch_entries";
            public const string CacheChanges = "pr/2/data/leave_batch_entries";
            public const string FormName = "PRLeaveEntry";
            public const string TableName = "PRAB";
            public static class Action
            {
                public const string AddLeaveBatchEntryEndpoint = "vista/pr/2/leave_batch_entries/add";
            }
        }

        /// <summary>
        /// LeaveBatches and LeaveBatchEntries each have their own add route, endpoint and
        /// CacheChanges path.
        /// </summary>
        public static class LeaveBatches
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/leave_batches";
            public const string CacheChanges = "pr/2/data/leave_batches";
            public static class Action
            {
                public const string AddLeaveBatchEndpoint = "vista/pr/2/leave_batches/add";
            }
        }
        public static class LeaveCodes
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/leave_codes";
            public const string CacheChanges = "pr/2/data/leave_codes";
        }

        public static class Locals
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/locals";
            public const string CacheChanges = "pr/2/data/locals";
        }

        public static class PayPeriods
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/pay_periods";
            public const string CacheChanges = "pr/2/data/pay_periods";
        }

        /// <summary>
        /// Form names exist for both liability and deduction additions, but only deductions have a
        /// table name.
        /// </summary>
        public static class PaySequences
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/pay_sequences";
            public const string CacheChanges = "pr/2/data/pay_sequences";
            public const string AddLiabilityForm = "PRSeqControlLiab";
            public const string AddDeductionForm = "PRSeqControlDeduct";
            public const string AddDeductionTable = "PRDT";
            public static class Action
            {
                /// <summary>
                /// refresh_pay_period is the only route here that is not an add or change of
                /// deductions or liabilities.
                /// </summary>
                public const string RefreshPayPeriodEndpoint = "vista/pr/2/pay_sequences/refresh_pay_period";
                public const string AddDeductionsEndpoint = "vista/pr/2/pay_sequences/add_deductions";
                public const string AddLiabilitiesEndpoint = "vista/pr/2/pay_sequences/add_liabilities";
                public const string ChangeDeductionsEndpoint = "vista/pr/2/pay_sequences/change_deductions";
                public const string ChangeLiabilitiesEndpoint = "vista/pr/2/pay_sequences/change_liabilities";
            }
        }

        public static class RaceCodes
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/race_codes";
            public const string CacheChanges = "pr/2/data/race_codes";
        }

        public static class States
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/states";
            public const string CacheChanges = "pr/2/data/states";
        }

        /// <summary>
        /// Templates is a separate resource from ClassTemplates and CraftTemplates, and each has
        /// its own endpoint.
        /// </summary>
        public static class Templates
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/templates";
            public const string CacheChanges = "pr/2/data/templates";
        }

        /// <summary>
        /// TableName here and TimeBatches.TableName hold the same string, so both resources name
        /// one table.
        /// </summary>
        public static class TimeBatchEntries
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/time_batch_entries";
            public const string CacheChanges = "pr/2/data/time_batch_entries";
            public const string FormName = "PRTimeCards";
            public const string TableName = "PRTB";
            public static class Action
            {
                /// <summary>
                /// add_job and add are separate routes on the same time batch entries endpoint.
                /// </summary>
                public const string AddJobEndpoint = "vista/pr/2/time_batch_entries/add_job";
                public const string AddTimeBatchEntryEndpoint = "vista/pr/2/time_batch_entries/add";
            }
        }

        public static class TimeBatches
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/time_batches";
            public const string CacheChanges = "pr/2/data/time_batches";
            public const string TableName = "PRTB";
            /// <summary>
            /// Source holds two words separated by a space, unlike the one-word source value under
            /// EmployeeDednsLiabs.
            /// </summary>
            public const string Source = "PR Entry";
            /// <summary>
            /// Holds a procedure name as text; no code in this file runs it.
            /// </summary>
            public const string BatchClearProcName = "bspPRBatchClear";
            public static class Action
            {
                public const string AddEndpoint = "vista/pr/2/time_batches/add";
                public const string UpsertEndpoint = "vista/pr/2/time_batches/upsert";
                /// <summary>
                /// Lock, Unlock and Cancel lack the Endpoint suffix the other route constants
                /// carry, but they hold routes of the same form.
                /// </summary>
                public const string Lock = "vista/pr/2/time_batches/lock";
                public const string Unlock = "vista/pr/2/time_batches/unlock";
                public const string Cancel = "vista/pr/2/time_batches/cancel";
            }
        }

        /// <summary>
        /// TimeEntries is cache-only and distinct from TimeBatchEntries and its add routes.
        /// </summary>
        public static class TimeEntries
        {
            public const string ObjectCacheEndpoint = "vista/pr/2/time_entries";
            public const string CacheChanges = "pr/2/data/time_entries";
        }
    }
    #endregion
}
