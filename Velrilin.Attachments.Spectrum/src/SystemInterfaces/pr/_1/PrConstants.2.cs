/*
 * Route strings for the PR area. Every nested class supplies a UrlPart, an ObjectCacheEndpoint
 * equal to ApiRoot plus "/" plus UrlPart, and a CacheChanges path equal to CacheChangesRoot plus
 * "/" plus UrlPart. The first five also declare Actions, each one the object-cache path plus an
 * action segment. Values are literals, not composed at compile time, so a renamed segment has to
 * be changed in every string that repeats it.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1 {
    public static class PrConstants {
        public const string ApiRoot = "spectrum/pr/1";
        /// <summary>
        /// These four names share ApiRoot as a prefix and differ by role and by the Connector App
        /// suffix.
        /// </summary>
        public const string CacheWriterName = "spectrum/pr/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/pr/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/pr/1 Action Processor";
        public const string ConnectorAppActionProcessorName = "spectrum/pr/1 Action Processor - Connector App";
        public const string CacheChangesRoot = "pr/1/data";

        public static class Unions {
            public const string UrlPart = "unions";

            /// <summary>
            /// Example: "spectrum/pr/1" plus "/" plus "unions" gives this path; the upsert action
            /// below appends "/upsert".
            /// </summary>
            public const string ObjectCacheEndpoint = "spectrum/pr/1/unions";
            /// <summary>
            /// Cache-changes paths drop the "spectrum/" prefix, so "pr/1/data" plus "/unions" gives
            /// this value.
            /// </summary>
            public const string CacheChanges = "pr/1/data/unions";

            public class Actions {
                public const string upsert = "spectrum/pr/1/unions/upsert";
            }
        }
        public static class Employees {
            public const string UrlPart = "employees";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/employees";
            public const string CacheChanges = "pr/1/data/employees";

            /// <summary>
            /// Employees carries the most actions in this file: add and change routes for required
            /// fields, personal info, payroll tax and user-defined fields.
            /// </summary>
            public class Actions {
                public const string add_required = "spectrum/pr/1/employees/add_required";
                /// <summary>
                /// The _v2 routes are separate strings beside the originals; both forms exist, so
                /// choosing one does not remove the other.
                /// </summary>
                public const string add_required_v2 = "spectrum/pr/1/employees/add_required_v2";
                public const string chg_required = "spectrum/pr/1/employees/chg_required";
                public const string chg_required_v2 = "spectrum/pr/1/employees/chg_required_v2";
                /// <summary>
                /// chg_personal_info and chg_user_defined have no _v2 counterpart, unlike the
                /// required and payroll tax routes.
                /// </summary>
                public const string chg_personal_info = "spectrum/pr/1/employees/chg_personal_info";
                public const string chg_payroll_tax = "spectrum/pr/1/employees/chg_payroll_tax";
                public const string chg_payroll_tax_v2 = "spectrum/pr/1/employees/chg_payroll_tax_v2";
                public const string chg_user_defined = "spectrum/pr/1/employees/chg_user_defined";
            }
        }
        public static class EmployeesDeductionsAddons {
            /// <summary>
            /// Segments may be abbreviated and differ from the class name, as with
            /// empl_deducts_addons here.
            /// </summary>
            public const string UrlPart = "empl_deducts_addons";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/empl_deducts_addons";
            public const string CacheChanges = "pr/1/data/empl_deducts_addons";

            public class Actions {
                public const string upsert = "spectrum/pr/1/empl_deducts_addons/upsert";
            }
        }
        public static class EmployeeEntities {
            public const string UrlPart = "employee_entities";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/employee_entities";
            public const string CacheChanges = "pr/1/data/employee_entities";

            public class Actions {
                public const string upsert = "spectrum/pr/1/employee_entities/upsert";
            }
        }
        public static class PreTimeEmpImports {
            /// <summary>
            /// This segment contains a hyphen, pre-time, while the rest use underscores; paths must
            /// keep it exactly.
            /// </summary>
            public const string UrlPart = "pre-time_emp_imports";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/pre-time_emp_imports";
            public const string CacheChanges = "pr/1/data/pre-time_emp_imports";

            public class Actions {
                /// <summary>
                /// add_many is the only action for PreTimeEmpImports and extends its object-cache
                /// path by one segment.
                /// </summary>
                public const string add_many = "spectrum/pr/1/pre-time_emp_imports/add_many";
            }
        }
        /// <summary>
        /// From here down, groups expose only UrlPart and the two cache paths, with no Actions.
        /// </summary>
        public static class DeductAddonCodes {
            public const string UrlPart = "deduct_addon_codes";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/deduct_addon_codes";
            public const string CacheChanges = "pr/1/data/deduct_addon_codes";
        }
        public static class Departments {
            public const string UrlPart = "departments";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/departments";
            public const string CacheChanges = "pr/1/data/departments";
        }
        public static class EarningHistories {
            public const string UrlPart = "earning_histories";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/earning_histories";
            public const string CacheChanges = "pr/1/data/earning_histories";
        }
        public static class EmployeeCryptos {
            public const string UrlPart = "employee_cryptos";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/employee_cryptos";
            public const string CacheChanges = "pr/1/data/employee_cryptos";
        }
        public static class EmployeeStatuses {
            public const string UrlPart = "employee_statuses";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/employee_statuses";
            public const string CacheChanges = "pr/1/data/employee_statuses";
        }
        public static class EmployeeTimeOffBank {
            /// <summary>
            /// The segment empl_time_off_bank is abbreviated relative to the class name
            /// EmployeeTimeOffBank.
            /// </summary>
            public const string UrlPart = "empl_time_off_bank";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/empl_time_off_bank";
            public const string CacheChanges = "pr/1/data/empl_time_off_bank";
        }
        public static class EmployeesLite {
            /// <summary>
            /// EmployeesLite is a separate data set from Employees, with its own segment and cache
            /// paths.
            /// </summary>
            public const string UrlPart = "employees_lite";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/employees_lite";
            public const string CacheChanges = "pr/1/data/employees_lite";
        }
        public static class PreTimeCards {
            /// <summary>
            /// PreTimeCards also uses the hyphenated pre-time prefix, but has no Actions, unlike
            /// PreTimeEmpImports.
            /// </summary>
            public const string UrlPart = "pre-time_cards";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/pre-time_cards";
            public const string CacheChanges = "pr/1/data/pre-time_cards";
        }
        public static class Supervisors {
            public const string UrlPart = "supervisors";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/supervisors";
            public const string CacheChanges = "pr/1/data/supervisors";
        }
        public static class WageCodes {
            public const string UrlPart = "wage_codes";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/wage_codes";
            public const string CacheChanges = "pr/1/data/wage_codes";
        }
        public static class WorkerCompCodes {
            public const string UrlPart = "worker_comp_codes";

            public const string ObjectCacheEndpoint = "spectrum/pr/1/worker_comp_codes";
            public const string CacheChanges = "pr/1/data/worker_comp_codes";
        }

    }
}
