/*
 * Holds the ap pay_batches cache endpoint and changes path, its source label, table name and
 * module code, and the add and post action paths.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {

        public static class pay_batches
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/pay_batches";
            public const string CacheChanges = "ap/2/data/pay_batches";

            public const string Source = "AP Payment";
            public const string TableName = "APPB";

            /// <summary>
            /// This is an upper-case module code, unlike the lowercase ap segment used in the
            /// endpoint paths.
            /// </summary>
            public const string Mod = "AP";

            public static class Action
            {
                public const string add = "vista/ap/2/pay_batches/add";
                public const string post = "vista/ap/2/pay_batches/post";
            }
        }
    }
}
