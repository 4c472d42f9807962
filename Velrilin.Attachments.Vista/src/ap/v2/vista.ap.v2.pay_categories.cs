/*
 * Holds the ap pay_categories object-cache endpoint and cache-changes path as string constants.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class pay_categories
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/pay_categories";
            public const string CacheChanges = "ap/2/data/pay_categories";
        }
    }
}
