/*
 * Holds the route strings for the HR module. Each group joins its UrlPart to ApiRoot for
 * ObjectCacheEndpoint and to CacheChangesRoot for CacheChanges, and two groups add an upsert
 * action.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1
{
    public static class HrConstants
    {
        public const string ApiRoot = "spectrum/hr/1";
        public const string CacheWriterName = ApiRoot + " Cache Writer";
        public const string ConnectorAppCacheWriterName = ApiRoot + " Cache Writer - Connector App";
        /// <summary>
        /// Of the connector-app names, only the cache-writer one is declared in this class.
        /// </summary>
        public const string ActionProcessorName = ApiRoot + " Action Processor";
        public const string CacheChangesRoot = "hr/1/data";

        public static class EmployeeInsurance
        {
            public const string UrlPart = "employee_insurance";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                public const string upsert = ObjectCacheEndpoint + "/upsert";
            }
        }

        public static class EmployeeDependent
        {
            /// <summary>
            /// The segment is abbreviated, so the paths read spectrum/hr/1/empl_dep and
            /// hr/1/data/empl_dep.
            /// </summary>
            public const string UrlPart = "empl_dep";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                public const string upsert = ObjectCacheEndpoint + "/upsert";
            }
        }

        public static class EmployeeDependentCrypto
        {
            /// <summary>
            /// A separate group with its own paths, e.g. hr/1/data/empl_dep_crypto, and no actions.
            /// </summary>
            public const string UrlPart = "empl_dep_crypto";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }
    }
}
