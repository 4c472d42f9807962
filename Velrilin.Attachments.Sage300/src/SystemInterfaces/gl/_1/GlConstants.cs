/*
 * General-ledger path and name constants for three resources. Each has an object-cache endpoint
 * under ApiRoot and a cache-changes path under CacheChangesRoot, and none has action paths.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1
{
    public static class GlConstants
    {
        public const string ApiRoot = "sage300/gl/1";
        public const string CacheWriterName = "sage300/gl/1 Cache Writer";
        public const string ActionProcessorName = "sage300/gl/1 Action Processor";
        /// <summary>
        /// Cache-change paths drop the sage300 prefix, for example gl/1/data/fiscal_controls.
        /// </summary>
        public const string CacheChangesRoot = "gl/1/data";

        /// <summary>
        /// Resolves to sage300/gl/1/account_prefix_a and gl/1/data/account_prefix_a.
        /// </summary>
        public static class AccountPrefixA
        {
            public const string UrlPart = "account_prefix_a";
            public const string ObjectCacheEndpoint = GlConstants.ApiRoot + "/" + AccountPrefixA.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + AccountPrefixA.UrlPart;
        }

        /// <summary>
        /// Differs from AccountPrefixA only by the trailing b in its path:
        /// sage300/gl/1/account_prefix_ab.
        /// </summary>
        public static class AccountPrefixAB
        {
            public const string UrlPart = "account_prefix_ab";
            public const string ObjectCacheEndpoint = GlConstants.ApiRoot + "/" + AccountPrefixAB.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + AccountPrefixAB.UrlPart;
        }

        /// <summary>
        /// Gives sage300/gl/1/fiscal_controls for the object cache.
        /// </summary>
        public static class FiscalControls
        {
            public const string UrlPart = "fiscal_controls";
            public const string ObjectCacheEndpoint = GlConstants.ApiRoot + "/" + FiscalControls.UrlPart;
            public const string CacheChanges = CacheChangesRoot + "/" + FiscalControls.UrlPart;
        }
    }
}
