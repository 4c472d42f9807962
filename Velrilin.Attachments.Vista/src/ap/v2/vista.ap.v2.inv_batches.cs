/*
 * Declares the ap inv_batches cache endpoint, the cache-changes path, and the batch action paths
 * for add, post, upsert, lock and unlock.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class inv_batches
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/inv_batches";
            public const string CacheChanges = "ap/2/data/inv_batches";

            public static class Action
            {


                public const string add = "vista/ap/2/inv_batches/add";
                public const string post = "vista/ap/2/inv_batches/post";

                public const string upsert = "vista/ap/2/inv_batches/upsert";
                /// <summary>
                /// lock is a C# keyword, so the field needs the @ prefix, and callers reach it as
                /// Action.@lock.
                /// </summary>
                public const string @lock = "vista/ap/2/inv_batches/lock";
                public const string unlock = "vista/ap/2/inv_batches/unlock";
            }
        }
    }
}
