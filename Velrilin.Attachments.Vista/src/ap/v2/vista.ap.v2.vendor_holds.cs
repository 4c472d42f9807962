/*
 * Supplies the ap vendor_holds object-cache endpoint and cache-changes path as constants.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class vendor_holds
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/vendor_holds";
            public const string CacheChanges = "ap/2/data/vendor_holds";
        }
    }

}
