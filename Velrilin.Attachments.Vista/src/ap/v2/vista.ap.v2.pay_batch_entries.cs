/*
 * Provides the ap pay_batch_entries source label, two table names, the object-cache endpoint and
 * the cache-changes path.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class pay_batch_entries
        {

            public const string Source = "AP Payments";
            /// <summary>
            /// This holds the same literal as pay_batches.TableName, but the two are independent
            /// constants.
            /// </summary>
            public const string TableName = "APPB";
            public const string LineItemsTableName = "APTB";

            public const string ObjectCacheEndpoint = "vista/ap/2/pay_batch_entries";
            public const string CacheChanges = "ap/2/data/pay_batch_entries";
        }
    }

}
