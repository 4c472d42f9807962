/*
 * Defines the ap payment_histories cache endpoint and changes path, and two action paths,
 * refresh_cache and post_payment, each prefixed by that endpoint.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class payment_histories
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/payment_histories";
            public const string CacheChanges = "ap/2/data/payment_histories";

            public static class Action
            {
                public const string refresh_cache = "vista/ap/2/payment_histories/refresh_cache";
                public const string post_payment = "vista/ap/2/payment_histories/post_payment";


            }
        }
    }
}
