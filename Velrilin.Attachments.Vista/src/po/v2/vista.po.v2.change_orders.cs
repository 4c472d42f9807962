/*
 * Holds the po change_orders cache endpoint and changes path, and two action paths, refresh_cache
 * and refresh_many.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        public static class change_orders
        {
            public const string ObjectCacheEndpoint = "vista/po/2/change_orders";
            public const string CacheChanges = "po/2/data/change_orders";


            public static class Action
            {

                public const string refresh_cache = "vista/po/2/change_orders/refresh_cache";
                /// <summary>
                /// This field's name carries an _endpoint suffix that
                /// purchase_orders.Action.refresh_many lacks, though both hold action paths.
                /// </summary>
                public const string refresh_many_endpoint = "vista/po/2/change_orders/refresh_many";
            }
        }
    }
}
