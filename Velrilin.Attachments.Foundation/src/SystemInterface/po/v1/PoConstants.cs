/*
 * Route and data-object keys shared by the PO services, their config classes and attributes, all
 * built under the APP_V1 prefix. The Description constants feed [Description] attributes, which
 * need compile-time constants.
 */
using System;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1
{
    public class PoConstants
    {
        public const string APP_V1 = "foundation/po/1/";
        public const string ACTION_PROCESSOR_SERVICE_NAME = "foundation/po/1 Action Processor";
        public const string CACHE_WRITER_SERVICE_NAME = "foundation/po/1 Cache Writer";

        // PoPending
        public const string PoPendingAdd = "foundation/po/1/pending_pos/add";
        /// <summary>
        /// Same text as PoPendingAdd; it is not referenced elsewhere in this document.
        /// </summary>
        public const string PoPendingAddDescription = "foundation/po/1/pending_pos/add";

        /// <summary>
        ///     foundation/po/1/pending_pos
        /// </summary>
        public static  string PendingPosDataObject = $"{APP_V1}pending_pos";
        /// <summary>
        /// Shown as the description of PendingPos.Enable in the cache writer config.
        /// </summary>
        public const string PendingPosDataObjectDescription = "pending_po_sync_header, pending_po_sync_item_detail -> foundation/po/1/pending_pos";

        /// <summary>
        ///     foundation/po/1/po_headers
        /// </summary>
        public static string PoHeadersDataObject = $"{APP_V1}po_headers";
        /// <summary>
        /// Shown as the description of PoHeaders.Enable.
        /// </summary>
        public const string PoHeadersDataObjectDescription = "PO_Sub_H -> foundation/po/1/po_headers";

        /// <summary>
        ///     foundation/po/1/po_items
        /// </summary>
        public static string PoItemsDataObject = $"{APP_V1}po_items";
        /// <summary>
        /// Shown as the description of PoItems.Enable.
        /// </summary>
        public const string PoItemsDataObjectDescription = "PO_sub_item_d -> foundation/po/1/po_items";
    }
}
