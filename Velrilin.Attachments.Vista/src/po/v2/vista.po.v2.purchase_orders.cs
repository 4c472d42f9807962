/*
 * Holds the po purchase_orders cache endpoint and changes path, with refresh_cache and
 * refresh_many action paths under that endpoint.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {

        public static class purchase_orders
        {
            public const string ObjectCacheEndpoint = "vista/po/2/purchase_orders";
            public const string CacheChanges = "po/2/data/purchase_orders";

            public class Action
            {


                public const string refresh_cache = "vista/po/2/purchase_orders/refresh_cache";
                public const string refresh_many = "vista/po/2/purchase_orders/refresh_many";
            }
        }
    }
}
