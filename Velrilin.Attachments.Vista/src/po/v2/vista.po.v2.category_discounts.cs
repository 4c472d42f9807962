/*
 * Holds the po category_discounts object-cache endpoint and cache-changes path as string
 * constants.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class category_discounts
        {
            public const string ObjectCacheEndpoint = "vista/po/2/category_discounts";
            public const string CacheChanges = "po/2/data/category_discounts";
        }
    }

}
