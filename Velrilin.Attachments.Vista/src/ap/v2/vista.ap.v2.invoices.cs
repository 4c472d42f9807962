/*
 * Holds the ap invoices cache endpoint and cache-changes path, plus the refresh_cache action path
 * under the same endpoint prefix.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class invoices
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/invoices";
            public const string CacheChanges = "ap/2/data/invoices";

            public static class Action
            {
                public const string refresh_cache = "vista/ap/2/invoices/refresh_cache";


            }
        }
    }
}
