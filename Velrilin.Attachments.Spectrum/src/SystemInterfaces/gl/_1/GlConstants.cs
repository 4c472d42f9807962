/*
 * Defines gl/1 cache writer and action processor names. For each nested object type, it joins a
 * UrlPart with a slash onto ApiRoot to make the object cache endpoint and onto CacheChangesRoot to
 * make the cache changes path.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1
{
    public static class GlConstants
    {
        public const string ApiRoot = "spectrum/gl/1";
        public const string CacheWriterName = "spectrum/gl/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/gl/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/gl/1 Action Processor";

        // CACHE CHANGES ROOT
        public const string CacheChangesRoot = "gl/1/data";

        public static class Accounts
        {
            public const string UrlPart = "accounts";
            public const string ObjectCacheEndpoint = GlConstants.ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to "gl/1/data/accounts", while ObjectCacheEndpoint above resolves to
            /// "spectrum/gl/1/accounts".
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class Departments
        {
            public const string UrlPart = "departments";
            public const string ObjectCacheEndpoint = GlConstants.ApiRoot + "/" + UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }

        public static class ProcessingDates
        {
            public const string UrlPart = "processing_dates";
            public const string ObjectCacheEndpoint = GlConstants.ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to "gl/1/data/processing_dates".
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;
        }
    }


}
