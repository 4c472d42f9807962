/*
 * Route strings for the HR area. Each nested class pairs a UrlPart with its object-cache path
 * under ApiRoot and its cache-changes path under CacheChangesRoot, and Actions extend the
 * object-cache path.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1 {
    public static class HrConstants {
        public const string ApiRoot = "spectrum/hr/1";
        public const string CacheWriterName = "spectrum/hr/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/hr/1 Cache Writer - Connector App";
        /// <summary>
        /// Unlike the other areas shown, there is no Connector App action processor name here.
        /// </summary>
        public const string ActionProcessorName = "spectrum/hr/1 Action Processor";
        public const string CacheChangesRoot = "hr/1/data";

        public static class EmployeeInsurance {
            public const string UrlPart = "employee_insurance";

            public const string ObjectCacheEndpoint = "spectrum/hr/1/employee_insurance";
            public const string CacheChanges = "hr/1/data/employee_insurance";

            public class Actions {
                public const string upsert = "spectrum/hr/1/employee_insurance/upsert";
            }
        }
        public static class EmployeeDependent {
            /// <summary>
            /// The segment is empl_dep, not the class name, so routes must be taken from these
            /// constants.
            /// </summary>
            public const string UrlPart = "empl_dep";

            public const string ObjectCacheEndpoint = "spectrum/hr/1/empl_dep";
            public const string CacheChanges = "hr/1/data/empl_dep";

            public class Actions {
                public const string upsert = "spectrum/hr/1/empl_dep/upsert";
            }
        }
        /// <summary>
        /// EmployeeDependentCrypto has cache paths but no Actions, while EmployeeDependent above
        /// declares upsert.
        /// </summary>
        public static class EmployeeDependentCrypto {
            public const string UrlPart = "empl_dep_crypto";

            public const string ObjectCacheEndpoint = "spectrum/hr/1/empl_dep_crypto";
            public const string CacheChanges = "hr/1/data/empl_dep_crypto";
        }
    }
}
