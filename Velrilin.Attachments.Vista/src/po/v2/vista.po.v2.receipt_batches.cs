/*
 * Declares the po receipt_batches cache endpoint, changes path, source, table name, module code,
 * batch-clear procedure name, and the add, upsert, cancel and post action paths.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {

        public static class receipt_batches
        {
            public const string ObjectCacheEndpoint = "vista/po/2/receipt_batches";
            public const string CacheChanges = "po/2/data/receipt_batches";

            public const string Source = "PO Receipt";

            public const string TableName = "PORB";

            public const string Mod = "PO";
            /// <summary>
            /// po_batches and co_batches use the same procedure name, and each copy is edited on
            /// its own.
            /// </summary>
            public const string BatchClearProcName = "bspPOBatchClear";

            public class Action
            {
                public const string add = "vista/po/2/receipt_batches/add";
                public const string upsert = "vista/po/2/receipt_batches/upsert";
                public const string cancel = "vista/po/2/receipt_batches/cancel";
                public const string post = "vista/po/2/receipt_batches/post";
            }


        }
    }

}
