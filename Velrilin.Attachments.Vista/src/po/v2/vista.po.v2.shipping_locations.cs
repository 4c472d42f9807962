/*
 * Holds the po shipping_locations object-cache endpoint and cache-changes path as string
 * constants.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class shipping_locations
        {
            public const string ObjectCacheEndpoint = "vista/po/2/shipping_locations";
            public const string CacheChanges = "po/2/data/shipping_locations";
        }
    }

}
