/*
 * Supplies the sl addons object-cache endpoint and cache-changes path as constants.
 */
namespace Velrilin.Attachments.Vista.sl.v2
{
    public static partial class Constants
    {
        public static class addons
        {
            public const string ObjectCacheEndpoint = "vista/sl/2/addons";
            public const string CacheChanges = "sl/2/data/addons";
        }
    }

}
