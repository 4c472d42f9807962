/*
 * Holds the DM module's endpoint strings. Each nested class gives an object's cache endpoint under
 * vista/dm/2 and its cache-changes path under dm/2/data, and attachment_files and attachments also
 * carry one action each.
 */
namespace Velrilin.Attachments.Vista.dm.v2
{
    public static class Constants
    {
        // Global constants
        public const string ApiRoot = "vista/dm/2";
        public const string CacheWriterName = "vista/dm/2 Cache Writer";
        public const string ActionProcessorName = "vista/dm/2 Action Processor";
        public const string CacheChangesRoot = "dm/2/data";

        //	URL Constants
        public static class attachment_files
        {
            public const string ObjectCacheEndpoint = "vista/dm/2/attachment_files";
            public const string CacheChanges = "dm/2/data/attachment_files";

            public static class Action
            {
                /// <summary>
                /// Action constants here have lower-case snake names that match their last path
                /// segment, unlike the Endpoint-suffixed names in AR and GL.
                /// </summary>
                public const string cache_file = "vista/dm/2/attachment_files/cache_file";
            }
        }

        /// <summary>
        /// attachment_options and attachment_types expose only read paths.
        /// </summary>
        public static class attachment_options
        {
            public const string ObjectCacheEndpoint = "vista/dm/2/attachment_options";
            public const string CacheChanges = "dm/2/data/attachment_options";
        }

        public static class attachment_types
        {
            public const string ObjectCacheEndpoint = "vista/dm/2/attachment_types";
            public const string CacheChanges = "dm/2/data/attachment_types";
        }

        public static class attachments
        {
            public const string ObjectCacheEndpoint = "vista/dm/2/attachments";
            public const string CacheChanges = "dm/2/data/attachments";

            public static class Action
            {
                public const string add = "vista/dm/2/attachments/add";
            }
        }
    }
}
