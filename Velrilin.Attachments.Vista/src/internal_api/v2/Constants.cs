/*
 * Route strings for the vista/internal/2 API: a root, the cache writer and action processor names,
 * and one nested class per resource. Each resource class holds its object cache endpoint, and some
 * also list action routes under Action. Every route is a full literal that starts with ApiRoot
 * rather than being built from it, so editing ApiRoot changes no route.
 */
namespace Velrilin.Attachments.Vista.internal_api.v2
{
    #region current_endpoints
    public static class Constants
    {
        public const string ApiRoot = "vista/internal/2";
        public const string CacheWriterName = "vista/internal/2 Cache Writer";
        public const string ActionProcessorName = "vista/internal/2 Action Processor";
        public const string CacheChangesRoot = "internal/2/data";
        public static class UserProfiles
        {
            public const string ObjectCacheEndpoint = "vista/internal/2/user_profiles";
        }

        public static class batches
        {
            public const string ObjectCacheEndpoint = "vista/internal/2/batches";
            public static class Action
            {
                public const string PostEndpoint = "vista/internal/2/batches/post";
            }
        }

        public static class dddtshared
        {
            public const string ObjectCacheEndpoint = "vista/internal/2/dddtshared";
        }

        /// <summary>
        /// The run route is the object cache endpoint plus a /run segment. The batches/post and
        /// invoices/search routes are formed the same way.
        /// </summary>
        public static class health_monitor
        {
            public const string ObjectCacheEndpoint = "vista/internal/2/health_monitor";
            public static class Action
            {
                public const string RunEndpoint = "vista/internal/2/health_monitor/run";
            }
        }

        public static class invoices
        {
            public const string ObjectCacheEndpoint = "vista/internal/2/invoices";
            public static class Action
            {
                public const string SearchEndpoint = "vista/internal/2/invoices/search";
            }
        }
   }
   #endregion
}
