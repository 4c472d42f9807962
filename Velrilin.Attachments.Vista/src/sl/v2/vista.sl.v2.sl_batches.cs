/*
 * Declares the sl sl_batches cache endpoint, changes path, source, table name, header form name,
 * batch-clear procedure name, and the add, post and cancel action paths.
 */
namespace Velrilin.Attachments.Vista.sl.v2
{
    public static partial class Constants
    {

        public static class sl_batches
        {
            public const string ObjectCacheEndpoint = "vista/sl/2/sl_batches";
            public const string CacheChanges = "sl/2/data/sl_batches";

            public const string Source = "SL Entry";

            public const string TableName = "SLHB";
            public const string HeaderFormName = "SLEntry";
            /// <summary>
            /// This matches co_batches.BatchClearProcName in sl, but the two are separate literals.
            /// </summary>
            public const string BatchClearProcName = "bspSLBatchClear";
            public class Action
            {
                public const string add = "vista/sl/2/sl_batches/add";
                public const string post = "vista/sl/2/sl_batches/post";
                public const string cancel = "vista/sl/2/sl_batches/cancel";

            }


        }
    }
}
