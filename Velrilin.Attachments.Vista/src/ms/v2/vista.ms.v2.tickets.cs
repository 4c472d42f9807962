/*
 * Supplies the ms tickets object-cache endpoint and cache-changes path as constants.
 */
namespace Velrilin.Attachments.Vista.ms.v2
{
    public static partial class Constants
    {
        public static class tickets
        {
            public const string ObjectCacheEndpoint = "vista/ms/2/tickets";
            public const string CacheChanges = "ms/2/data/tickets";
        }
    }

}
