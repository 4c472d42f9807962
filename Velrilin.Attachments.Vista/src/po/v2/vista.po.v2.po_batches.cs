/*
 * Holds the po po_batches cache endpoint, changes path, source label, table name, module code,
 * batch-clear procedure name, and the add, upsert, post and cancel action paths.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {

        public static class po_batches
        {
            public const string ObjectCacheEndpoint = "vista/po/2/po_batches";
            public const string CacheChanges = "po/2/data/po_batches";

            public const string Source = "PO Entry";

            // ex: "POHB";
            public const string TableName = "POHB";

            /// <summary>
            /// This upper-case module code is shared with receipt_batches.Mod as a separate
            /// literal.
            /// </summary>
            public const string Mod = "PO";
            public const string BatchClearProcName = "bspPOBatchClear";

            public class Action
            {
                public const string add = "vista/po/2/po_batches/add";
                public const string upsert = "vista/po/2/po_batches/upsert";
                public const string post = "vista/po/2/po_batches/post";
                public const string cancel = "vista/po/2/po_batches/cancel";
            }


        }
    }
}
