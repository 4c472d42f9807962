/*
 * Route strings for the IC area. Each group holds an object-cache path under ApiRoot, usually a
 * cache-changes path under CacheChangesRoot, and sometimes Actions that extend the object-cache
 * path.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1 {
    public static class IcConstants {
        public const string ApiRoot = "spectrum/ic/1";
        public const string CacheWriterName = "spectrum/ic/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/ic/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/ic/1 Action Processor";
        public const string ConnectorAppActionProcessorName = "spectrum/ic/1 Action Processor - Connector App";
        public const string CacheChangesRoot = "ic/1/data";
        public static class JobRequisitions {
            public const string UrlPart = "job_requisitions";

            public const string ObjectCacheEndpoint = "spectrum/ic/1/job_requisitions";
            public const string CacheChanges = "ic/1/data/job_requisitions";

            public class Actions {
                public const string add = "spectrum/ic/1/job_requisitions/add";
            }
        }
        /// <summary>
        /// InventoryTransactions has no UrlPart constant; its segment, inv_transactions, appears
        /// only inside the full paths.
        /// </summary>
        public static class InventoryTransactions {
            public const string ObjectCacheEndpoint = "spectrum/ic/1/inv_transactions";
            public const string CacheChanges = "ic/1/data/inv_transactions";

            public class Actions {
                public const string upsert = "spectrum/ic/1/inv_transactions/upsert";
            }
        }
        /// <summary>
        /// InventoryCategory declares only an object-cache path, with no cache-changes path or
        /// actions.
        /// </summary>
        public static class InventoryCategory {
            public const string ObjectCacheEndpoint = "spectrum/ic/1/inventory_category";
        }

        public static class InventoryItems {
            public const string UrlPart = "inventory_items";

            public const string ObjectCacheEndpoint = "spectrum/ic/1/inventory_items";
            public const string CacheChanges = "ic/1/data/inventory_items";

            /// <summary>
            /// This Actions class is static, unlike the others in this file, so it cannot be
            /// instantiated; its constants are read the same way.
            /// </summary>
            public static class Actions {
                public const string add = "spectrum/ic/1/inventory_items/add";
            }
        }
        /// <summary>
        /// Warehouses also lacks UrlPart, like InventoryTransactions.
        /// </summary>
        public static class Warehouses {
            public const string ObjectCacheEndpoint = "spectrum/ic/1/warehouses";
            public const string CacheChanges = "ic/1/data/warehouses";
        }
    }
}
