/*
 * Holds the po vendor_materials object-cache endpoint and cache-changes path as string constants.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class vendor_materials
        {
            public const string ObjectCacheEndpoint = "vista/po/2/vendor_materials";
            public const string CacheChanges = "po/2/data/vendor_materials";
        }
    }

}
