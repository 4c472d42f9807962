/*
 * Holds the route strings for one module: the names and ObjectCacheEndpoint start from ApiRoot,
 * CacheChanges starts from CacheChangesRoot, and the single group defines one add action.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1
{
    public static class HiltiConstants
    {
        public const string ApiRoot = "spectrum/hilti/1";
        public const string CacheWriterName = ApiRoot + " Cache Writer";
        public const string ConnectorAppCacheWriterName = ApiRoot + " Cache Writer - Connector App";
        public const string ActionProcessorName = ApiRoot + " Action Processor";
        public const string ConnectorAppActionProcessorName = ApiRoot + " Action Processor - Connector App";
        public const string CacheChangesRoot = "hilti/1/data";

        public static class EqLocTransfer
        {
            public const string UrlPart = "eq_loc_transfer";
            public const string ObjectCacheEndpoint = ApiRoot + "/" + UrlPart;
            /// <summary>
            /// Resolves to CacheChangesRoot followed by /eq_loc_transfer.
            /// </summary>
            public const string CacheChanges = CacheChangesRoot + "/" + UrlPart;

            public class Actions
            {
                /// <summary>
                /// Resolves to ApiRoot followed by /eq_loc_transfer/add.
                /// </summary>
                public const string @add = ObjectCacheEndpoint + "/add";
            }
        }
    }
}
