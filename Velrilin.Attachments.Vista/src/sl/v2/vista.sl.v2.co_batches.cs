/*
 * Gives the sl co_batches cache endpoint, changes path, source, table name, batch-clear procedure
 * name, and the add, cancel and Post action paths.
 */
namespace Velrilin.Attachments.Vista.sl.v2
{
    public static partial class Constants
    {

        public static class co_batches
        {
            public const string ObjectCacheEndpoint = "vista/sl/2/co_batches";
            public const string CacheChanges = "sl/2/data/co_batches";

            public const string Source = "SL Change";
            /// <summary>
            /// This is the same literal as co_batch_entries.TableName, and Source matches too, but
            /// each is a separate constant.
            /// </summary>
            public const string TableName = "SLCB";
            public const string BatchClearProcName = "bspSLBatchClear";
            public class Action
            {
                public const string add = "vista/sl/2/co_batches/add";
                public const string cancel = "vista/sl/2/co_batches/cancel";
                public const string Post = "vista/sl/2/co_batches/post";

            }
        }
    }
}
