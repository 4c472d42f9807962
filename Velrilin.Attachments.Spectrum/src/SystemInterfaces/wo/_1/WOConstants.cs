/*
 * Names and paths for the WO services, built by joining constant parts. An object cache endpoint
 * is the API root plus a URL part, for example spectrum/wo/1/wo_sites, and action paths append the
 * action name to that endpoint.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

public class WoConstants
{
    public const string ApiRoot = "spectrum/wo/1";
    public const string CacheWriterName = "spectrum/wo/1 Cache Writer";
    /// <summary>
    /// Resolves to "spectrum/wo/1 Cache Writer - Connector App".
    /// </summary>
    public const string ConnectorAppCacheWriterName = $"{CacheWriterName + " - Connector App"}";
    public const string CacheChangesRoot = "wo/1/data";

    public const string ActionProcessorName = "spectrum/wo/1 Action Processor";
    public const string ConnectorAppActionProcessorName = $"{ActionProcessorName + " - Connector App"}";

    public static class WoSite
    {
        public const string UrlPart = "wo_sites";
        public const string ObjectCacheEndpoint = $"{ApiRoot}/{UrlPart}";
        public const string CacheChanges = $"{CacheChangesRoot}/{UrlPart}";

        public class Actions
        {
            /// <summary>
            /// Resolves to "spectrum/wo/1/wo_sites/add".
            /// </summary>
            public const string add = $"{ObjectCacheEndpoint}/add";
        }
    }

    public static class WoHeader
    {
        public const string UrlPart = "wo_headers";
        public const string ObjectCacheEndpoint = $"{ApiRoot}/{UrlPart}";
        public const string CacheChanges = $"{CacheChangesRoot}/{UrlPart}";
    }
}
