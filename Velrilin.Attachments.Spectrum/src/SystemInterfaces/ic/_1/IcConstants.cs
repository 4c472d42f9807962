/*
 * Holds the route strings for the IC module. Most groups join a UrlPart to ApiRoot and
 * CacheChangesRoot; some write the segment inline instead, so renaming one there means editing
 * each literal.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1
{
    public static class IcConstants
    {
        public const string ApiRoot = "spectrum/ic/1";
        public const string CacheWriterName = ApiRoot + " Cache Writer";
        public const string ConnectorAppCacheWriterName = ApiRoot + " Cache Writer - Connector App";
        public const string ActionProcessorName = ApiRoot + " Action Processor";
        public const string ConnectorAppActionProcessorName = ApiRoot + " Action Processor - Connector App";
        public const string CacheChangesRoot = "ic/1/data";

        public static class JobRequisitions
        {
            public const string UrlPart = "job_requisitions";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
            
            public class Actions
            {
                /// <summary>
                /// Resolves to spectrum/ic/1/job_requisitions/add.
                /// </summary>
                public const string @add = ObjectCacheEndpoint + "/add";
            }
        }

        public static class InventoryTransactions
        {
            /// <summary>
            /// The segment inv_transactions appears in two literals here; both must change together
            /// to keep the paths aligned.
            /// </summary>
            public const string ObjectCacheEndpoint = ApiRoot + "/" + "inv_transactions";
            public const string CacheChanges = CacheChangesRoot + "/" + "inv_transactions";

            public class Actions
            {
                /// <summary>
                /// Resolves to spectrum/ic/1/inv_transactions/upsert.
                /// </summary>
                public const string upsert = ObjectCacheEndpoint + "/upsert";
            }
        }

        public static class InventoryCategory
        {
            /// <summary>
            /// This group defines only an object-cache path and has no CacheChanges value.
            /// </summary>
            public const string ObjectCacheEndpoint = ApiRoot + "/" + "inventory_category";
        }

        public static class InventoryItems
        {
            public const string UrlPart = "inventory_items";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            /// <summary>
            /// Declared static here, unlike the Actions classes in other groups; since it only
            /// holds constants, access works the same way.
            /// </summary>
            public static class Actions
            {
                public const string @add = ObjectCacheEndpoint + "/add";
            }
        }

        public static class Warehouses
        {
            public const string ObjectCacheEndpoint = ApiRoot + "/" + "warehouses";
            /// <summary>
            /// Resolves to ic/1/data/warehouses.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + "warehouses";
        }
    }
}
