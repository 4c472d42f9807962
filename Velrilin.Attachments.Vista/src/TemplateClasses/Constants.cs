/*
 * Lays out the shape each module's Constants class follows: a module root, writer and processor
 * names built from it, a cache-changes root, and one nested class per object holding a cache
 * endpoint, a cache-changes path and an Action class of action endpoints.
 */
namespace Velrilin.Attachments.Vista.TemplateClasses
{
    public static class Constants
    {
        // Global constants
        public const string ApiRoot = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion>";
        public const string CacheWriterName = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion> Cache Writer";
        public const string ActionProcessorName = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion> Action Processor";
        /// <summary>
        /// Drops the first segment of ApiRoot and appends /data; each object's CacheChanges value
        /// then extends this path.
        /// </summary>
        public const string CacheChangesRoot = "<TODOsiurlpart>/<TODOversion>/data";

        //	URL Constants

        public static class TODOobject
        {
            public const string ObjectCacheEndpoint = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion>/<TODOobject>";  
            public const string CacheChanges = "<TODOsiurlpart>/<TODOversion>/data/<TODOobject>";
            public static class Action
            {
                public const string TODOobjectEndpoint = "<TODOpartnerurlpart>/<TODOsiurlpart>/<TODOversion>/<TODOobject>/<TODOobject>";
            }
        }
    }
}
