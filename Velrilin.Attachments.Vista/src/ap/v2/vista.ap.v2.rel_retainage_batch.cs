/*
 * Holds the ap rel_retainage_batch cache endpoint and changes path, its source label, table name
 * and module code, and the upsert and post action paths.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class rel_retainage_batch
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/rel_retainage_batch";
            public const string CacheChanges = "ap/2/data/rel_retainage_batch";

            public const string Source = "AP Release";
            public const string TableName = "APReleaseRetention";
            /// <summary>
            /// This matches pay_batches.Mod, but each is its own literal.
            /// </summary>
            public const string Mod = "AP";

            public static class Action
            {
                public const string upsert = "vista/ap/2/rel_retainage_batch/upsert";
                public const string post = "vista/ap/2/rel_retainage_batch/post";

            }
        }
    }
}
