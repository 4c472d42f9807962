/*
 * Defines the sl API root, cache writer and action processor names, cache-changes root, and module
 * code. It also holds the change_orders cache endpoint, changes path, and the refresh_cache and
 * refresh_many action paths.
 */
namespace Velrilin.Attachments.Vista.sl.v2
{
    public static partial class Constants
    {
        public const string ApiRoot = "vista/sl/2";

        public const string CacheWriterName = "vista/sl/2 Cache Writer";
        public const string ActionProcessorName = "vista/sl/2 Action Processor";
        public const string CacheChangesRoot = "sl/2/data";
        /// <summary>
        /// In sl, Mod sits at the top level of Constants, while the ap and po namespaces declare
        /// Mod inside individual batch classes.
        /// </summary>
        public const string Mod = "SL";

        public static class change_orders
        {
            public const string ObjectCacheEndpoint = "vista/sl/2/change_orders";
            public const string CacheChanges = "sl/2/data/change_orders";


            public class Action
            {


                public const string refresh_cache = "vista/sl/2/change_orders/refresh_cache";
                public const string refresh_many_endpoint = "vista/sl/2/change_orders/refresh_many";

            }
        }

    }
}
