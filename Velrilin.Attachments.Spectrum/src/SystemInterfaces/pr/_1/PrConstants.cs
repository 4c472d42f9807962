/*
 * Holds the route strings for the PR module. Each group appends its UrlPart to ApiRoot for
 * ObjectCacheEndpoint and to CacheChangesRoot for CacheChanges, and groups that take writes add an
 * Actions class whose constants append a verb to ObjectCacheEndpoint. Employees carries most
 * actions, including paired plain and _v2 variants, while the groups from DeductAddonCodes onward
 * define only paths. All values are compile-time constants, so changing a UrlPart moves every path
 * derived from it.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1
{
    public static class PrConstants
    {
        /// <summary>
        /// The processor and writer names are this root plus a suffix after a space, e.g.
        /// spectrum/pr/1 Cache Writer.
        /// </summary>
        public const string ApiRoot = "spectrum/pr/1";
        public const string CacheWriterName = ApiRoot + " Cache Writer";
        public const string ConnectorAppCacheWriterName = ApiRoot + " Cache Writer - Connector App";
        public const string ActionProcessorName = ApiRoot + " Action Processor";
        public const string ConnectorAppActionProcessorName = ApiRoot + " Action Processor - Connector App";
        /// <summary>
        /// Cache-change paths use this shorter root, e.g. pr/1/data/unions for Unions.
        /// </summary>
        public const string CacheChangesRoot = "pr/1/data";
        
        public static class Unions
        {
            public const string UrlPart = "unions";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to spectrum/pr/1/unions/upsert.
                /// </summary>
                public const string upsert = ObjectCacheEndpoint + "/upsert";
            }
        }

        public static class Employees
        {
            public const string UrlPart = "employees";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// add_required and add_required_v2 are separate endpoints under
                /// spectrum/pr/1/employees; the v2 name only adds a _v2 suffix, and nothing here
                /// chooses between them.
                /// </summary>
                public const string add_required = ObjectCacheEndpoint + "/add_required";
                public const string add_required_v2 = ObjectCacheEndpoint + "/add_required_v2";

                /// <summary>
                /// The change actions follow the same rule, e.g. chg_required resolves to
                /// spectrum/pr/1/employees/chg_required.
                /// </summary>
                public const string chg_required = ObjectCacheEndpoint + "/chg_required";
                public const string chg_required_v2 = ObjectCacheEndpoint + "/chg_required_v2";

                /// <summary>
                /// Only chg_required and chg_payroll_tax have _v2 counterparts; personal-info and
                /// user-defined changes have one endpoint each.
                /// </summary>
                public const string chg_personal_info = ObjectCacheEndpoint + "/chg_personal_info";
                public const string chg_payroll_tax = ObjectCacheEndpoint + "/chg_payroll_tax";
                public const string chg_payroll_tax_v2 = ObjectCacheEndpoint + "/chg_payroll_tax_v2";
                public const string chg_user_defined = ObjectCacheEndpoint + "/chg_user_defined";                
            }
        }

        public static class EmployeesDeductionsAddons
        {
            /// <summary>
            /// The segment is abbreviated, so ObjectCacheEndpoint is
            /// spectrum/pr/1/empl_deducts_addons.
            /// </summary>
            public const string UrlPart = "empl_deducts_addons";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                public const string upsert = ObjectCacheEndpoint + "/upsert";
            }
        }

        public static class EmployeeEntities
        {
            public const string UrlPart = "employee_entities";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to spectrum/pr/1/employee_entities/upsert.
                /// </summary>
                public const string upsert = ObjectCacheEndpoint + "/upsert";
            }
        }

        public static class PreTimeEmpImports
        {
            /// <summary>
            /// The segment contains a hyphen as well as underscores, pre-time_emp_imports, and is
            /// used as written.
            /// </summary>
            public const string UrlPart = "pre-time_emp_imports";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to spectrum/pr/1/pre-time_emp_imports/add_many.
                /// </summary>
                public const string add_many = ObjectCacheEndpoint + "/add_many";
            }
        }

        public static class DeductAddonCodes
        {
            public const string UrlPart = "deduct_addon_codes";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// From this group to the end of the class, groups define only ObjectCacheEndpoint and
            /// CacheChanges, with no actions.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class Departments
        {
            public const string UrlPart = "departments";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to pr/1/data/departments.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class EarningHistories
        {
            public const string UrlPart = "earning_histories";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class EmployeeCryptos
        {
            public const string UrlPart = "employee_cryptos";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to pr/1/data/employee_cryptos.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class EmployeeStatuses
        {
            public const string UrlPart = "employee_statuses";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class EmployeeTimeOffBank
        {
            public const string UrlPart = "empl_time_off_bank";
            /// <summary>
            /// Resolves to spectrum/pr/1/empl_time_off_bank.
            /// </summary>
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class EmployeesLite
        {
            public const string UrlPart = "employees_lite";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class PreTimeCards
        {
            /// <summary>
            /// Shares the pre-time prefix with PreTimeEmpImports but uses its own segment:
            /// pr/1/data/pre-time_cards.
            /// </summary>
            public const string UrlPart = "pre-time_cards";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class Supervisors
        {
            public const string UrlPart = "supervisors";
            /// <summary>
            /// Resolves to spectrum/pr/1/supervisors.
            /// </summary>
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class WageCodes
        {
            public const string UrlPart = "wage_codes";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class WorkerCompCodes
        {
            public const string UrlPart = "worker_comp_codes";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to pr/1/data/worker_comp_codes.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }
    }
}
