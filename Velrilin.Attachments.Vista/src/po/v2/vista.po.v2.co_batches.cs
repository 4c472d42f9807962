/*
 * Declares the po co_batches cache endpoint, changes path, form name, source, batch-clear
 * procedure name, table name, and the add, cancel, post and upsert action paths.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {

        public static class co_batches
        {
            public const string ObjectCacheEndpoint = "vista/po/2/co_batches";
            public const string CacheChanges = "po/2/data/co_batches";

            public const string FormName = "PO Change";
            public const string Source = "PO Change";
            /// <summary>
            /// po_batches and receipt_batches hold the same procedure name, and all three are
            /// separate literals.
            /// </summary>
            public const string BatchClearProcName = "bspPOBatchClear";
            public const string TableName = "POCB";


            public class Action
            {
                public const string add = "vista/po/2/co_batches/add";
                public const string cancel = "vista/po/2/co_batches/cancel";
                public const string post = "vista/po/2/co_batches/post";
                public const string upsert = "vista/po/2/co_batches/upsert";
            }
        }
    }
}
