/*
 * Defines the settings for a queued action handler service, extending its base config with one
 * ApiConfig property. ApiConfig groups one nested class per record kind, such as PO batches,
 * receipt batches, change order batches and compliances, and each group holds one bool switch per
 * action. Title attributes give readable labels to the root and each group. Description attributes
 * tag each switch with a slash-separated action path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.po.v2
{
    /// <summary>
    /// Adds only the ApiConfig tree to the inherited service settings, so the switches in this file
    /// are the only settings it contributes.
    /// </summary>
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Left unset, this property is null, and so is any group inside Api that the stored
        /// settings omit, so code reading a switch has to guard each level with null checks.
        /// </summary>
        [Title("vista/po/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each switch is a plain bool, so it stays false unless the settings set it to true, and
        /// an action whose switch is missing stays off.
        /// </summary>
        public class po_batches
        {
            [Description("vista/po/2/po_batches/add")]

            public bool Enable_add { get; set; }

            [Description("vista/po/2/po_batches/upsert")]
            public bool Enable_upsert { get; set; }

            [Description("vista/po/2/po_batches/post")]
            public bool Enable_post { get; set; }

            [Description("vista/po/2/po_batches/cancel")]
            public bool Enable_cancel { get; set; }
        }

        /// <summary>
        /// Holds a separate switch for add_attach next to plain add, so the two actions are enabled
        /// independently.
        /// </summary>
        public class po_batch_entries
        {
            [Description("vista/po/2/po_batch_entries/add")]
            public bool Enable_add { get; set; }

            [Description("vista/po/2/po_batch_entries/add_attach")]
            public bool Enable_add_attach { get; set; }
        }

        public class receipt_batches
        {
            [Description("vista/po/2/receipt_batches/add")]
            public bool Enable_add { get; set; }

            [Description("vista/po/2/receipt_batches/upsert")]
            public bool Enable_upsert { get; set; }

            [Description("vista/po/2/receipt_batches/cancel")]
            public bool Enable_cancel { get; set; }

            [Description("vista/po/2/receipt_batches/post")]
            public bool Enable_post { get; set; }
        }

        /// <summary>
        /// Holds only the add action, unlike receipt_batches, which also has upsert, cancel and
        /// post.
        /// </summary>
        public class receipt_bat_entries
        {
            [Description("vista/po/2/receipt_bat_entries/add")]
            public bool Enable_add { get; set; }

        }

        public class co_batches
        {
            [Description("vista/po/2/co_batches/add")]
            public bool Enable_add { get; set; }

            [Description("vista/po/2/co_batches/cancel")]
            public bool Enable_cancel { get; set; }

            [Description("vista/po/2/co_batches/post")]
            public bool Enable_post { get; set; }

            [Description("vista/po/2/co_batches/upsert")]
            public bool Enable_upsert { get; set; }
        }

        public class co_batch_entries
        {
            [Description("vista/po/2/co_batch_entries/add")]
            public bool Enable_add { get; set; }
            
        }
        /// <summary>
        /// Uses change and remove instead of the upsert, cancel and post actions found on the batch
        /// groups.
        /// </summary>
        public class compliances
        {
            [Description("vista/po/2/compliances/add")]
            public bool Enable_add { get; set; }

            [Description("vista/po/2/compliances/change")]
            public bool Enable_change { get; set; }

            [Description("vista/po/2/compliances/remove")]
            public bool Enable_remove { get; set; }
            
        }
        /// <summary>
        /// Enable_refresh_many has no Description attribute here, while the matching switch in
        /// change_orders has one, so this switch carries no action path label.
        /// </summary>
        public class purchase_orders
        {
            [Description("vista/po/2/purchase_orders/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            public bool Enable_refresh_many { get; set; }
        }

        public class change_orders
        {
            [Description("vista/po/2/change_orders/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            [Description("vista/po/2/change_orders/refresh_many")]
            public bool Enable_refresh_many { get; set; }
        }
        /// <summary>
        /// Holds a single add switch, the only action defined for pending PO headers.
        /// </summary>
        public class pending_po_headers
        {
            [Description("vista/po/2/pending_po_headers/add")]
            public bool Enable_add { get; set; }
        }

        /// <summary>
        /// Holds one property per group, each labelled by its Title. The receipt batch entries
        /// property is named ReceiptBatEntries while its type is receipt_bat_entries, so anything
        /// keyed by property name must use that spelling.
        /// </summary>
        public class Api
        {
            [Title("Change Order Batches")]
            public co_batches co_batches { get; set; }

            [Title("Change Order Batch Entries")]
            public co_batch_entries co_batch_entries { get; set; }

            [Title("PO Batches")]
            public po_batches po_batches { get; set; }

            [Title("PO Batch Entries")]
            public po_batch_entries po_batch_entries { get; set; }

            [Title("Receipt Batches")]
            public receipt_batches receipt_batches { get; set; }

            [Title("Receipt Batch Entries")]
            public receipt_bat_entries ReceiptBatEntries { get; set; }

            [Title("Compliances")]
            public compliances compliances { get; set; }

            [Title("Purchase Orders")]
            public purchase_orders purchase_orders { get; set; }

            [Title("Change Orders")]
            public change_orders change_orders { get; set; }
            
            [Title("Pending PO Headers")]
            public pending_po_headers pending_po_headers { get; set; }
        }
    }
}
