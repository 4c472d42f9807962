/*
 * Route strings for the hilti area. Its only data set, EqLocTransfer, gets an object-cache path, a
 * cache-changes path and one add action, each spelled out as a literal.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1 {
    public static class HiltiConstants {
        public const string ApiRoot = "spectrum/hilti/1";
        public const string CacheWriterName = "spectrum/hilti/1 Cache Writer";
        public const string ConnectorAppCacheWriterName = "spectrum/hilti/1 Cache Writer - Connector App";
        public const string ActionProcessorName = "spectrum/hilti/1 Action Processor";
        public const string ConnectorAppActionProcessorName = "spectrum/hilti/1 Action Processor - Connector App";
        public const string CacheChangesRoot = "hilti/1/data";
        public static class EqLocTransfer {
            public const string UrlPart = "eq_loc_transfer";

            public const string ObjectCacheEndpoint = "spectrum/hilti/1/eq_loc_transfer";
            public const string CacheChanges = "hilti/1/data/eq_loc_transfer";

            public class Actions {
                /// <summary>
                /// Built as ObjectCacheEndpoint "spectrum/hilti/1/eq_loc_transfer" plus "/add".
                /// </summary>
                public const string add = "spectrum/hilti/1/eq_loc_transfer/add";
            }
        }
    }
}
