/*
 * Route strings for the vista/ud/2 API: a root, the cache writer and action processor names, and
 * two resources, each with an object cache endpoint and a CacheChanges path. Only ud_table_data
 * has actions, refresh_cache and refresh_many, each formed as its endpoint plus one segment.
 */
namespace Velrilin.Attachments.Vista.ud.v2
{
    #region current_endpoints

    public static class Constants
    {
        public const string ApiRoot = "vista/ud/2";
        public const string CacheWriterName = "vista/ud/2 Cache Writer";
        public const string ActionProcessorName = "vista/ud/2 Action Processor";
        public const string CacheChangesRoot = "ud/2/data";
        public static class ud_table_data {
            public const string ObjectCacheEndpoint = "vista/ud/2/ud_table_data";
            public const string CacheChanges = "ud/2/data/ud_table_data";
            public static class Action
            {
                public const string RefreshCacheEndpoint = "vista/ud/2/ud_table_data/refresh_cache";
                public const string RefreshManyEndpoint = "vista/ud/2/ud_table_data/refresh_many";
            }
        }

        /// <summary>
        /// ud_tables is cache-only, with no Action class.
        /// </summary>
        public static class ud_tables {
            public const string ObjectCacheEndpoint = "vista/ud/2/ud_tables";
            public const string CacheChanges = "ud/2/data/ud_tables";
        }
    }
    #endregion
}
