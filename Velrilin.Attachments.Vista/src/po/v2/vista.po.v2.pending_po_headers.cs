/*
 * Defines the po API root, cache writer and action processor names, and cache-changes root. It
 * also holds the pending_po_headers cache endpoint, changes path, header and detail form names,
 * and add action path.
 */
namespace Velrilin.Attachments.Vista.po.v2
{
    public static partial class Constants
    {
        /// <summary>
        /// This is declared only in this part of the partial class. Every po endpoint string
        /// repeats the prefix literally rather than building on it.
        /// </summary>
        public const string ApiRoot = "vista/po/2";

        public const string CacheWriterName = "vista/po/2 Cache Writer";
        public const string ActionProcessorName = "vista/po/2 Action Processor";
        public const string CacheChangesRoot = "po/2/data";

        public static class pending_po_headers
        {
            public const string ObjectCacheEndpoint = "vista/po/2/pending_po_headers";
            public const string CacheChanges = "po/2/data/pending_po_headers";

            public const string HeaderFormName = "POPendingPurchaseOrder";
            public const string DetailFormName = "POPendingPurchaseOrderDetail";

            public class Action
            {
                public const string add = "vista/po/2/pending_po_headers/add";
            }
        }



    }
}
