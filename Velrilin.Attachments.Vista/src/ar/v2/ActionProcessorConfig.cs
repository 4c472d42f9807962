/*
 * Defines the settings that switch each Vista AR v2 queued action on or off, grouped as Customers,
 * Batches and BatchEntries under one Api node. Every flag is a plain bool that defaults to false.
 * The class has no constructor, so ApiConfig and its sections stay null unless deserialization
 * fills them. ActionProcessor copes with that through its ?. chains. The Title and Description
 * attributes only label the settings in the config schema.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ar.v2
{
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// May be null when the config omits it, and every flag lookup in ActionProcessor then
        /// falls back to false.
        /// </summary>
        [Title("vista/ar/2")]
        public Api ApiConfig { get; set; }

        public class Customers
        {
            [Description("vista/ar/2/customers/add")]
            public bool Enable_add_customer { get; set; }
            [Description("vista/ar/2/customers/change")]
            public bool Enable_change_customer { get; set; }
        }

        /// <summary>
        /// Holds the batch-level actions; Enable_post turns on the handler registered for the
        /// post_invoice pointer.
        /// </summary>
        public class Batches
        {
            [Description("vista/ar/2/batches/add_invoice")]
            public bool Enable_add_invoice { get; set; }
            [Description("vista/ar/2/batches/upsert_invoice")]
            public bool Enable_upsert_invoice { get; set; }
            [Description("vista/ar/2/batches/add_receipt")]
            public bool Enable_add_receipt { get; set; }
            [Description("vista/ar/2/batches/upsert_receipt")]
            public bool Enable_upsert_receipt { get; set; }
            
            [Description("vista/ar/2/batches/post_invoice")]
            public bool Enable_post { get; set; }
        }

        /// <summary>
        /// Some Description texts here are spelled differently from the pointers registered in
        /// ActionProcessor; only the property name is read by code, and the description is display
        /// text.
        /// </summary>
        public class BatchEntries
        {

            [Description("vista/ar/2/batch_entries/add_contract_inv")]
            public bool Enable_add_contract_inv { get; set; }

            [Description("vista/ar/2/batch_entries/add_non-contract_inv")]
            public bool Enable_add_non_contract_inv { get; set; }
            [Description("vista/ar/2/batch_entries/add_contract_inv_v2")]
            public bool Enable_add_contract_inv_v2 { get; set; }

            [Description("vista/ar/2/batch_entries/add_noncntrct_inv_v2")]
            public bool Enable_add_non_contract_inv_v2 { get; set; }
            [Description("vista/ar/2/batch_entries/add_receipt")]
            public bool Enable_add_receipt { get; set; }
            [Description("vista/ar/2/batch_entries/remove")]
            public bool Enable_remove { get; set; }
            [Description("vista/ar/2/batches_entries/add_receipt_attach")]
            public bool Enable_add_receipt_attachment { get; set; }
            
            [Description("vista/ar/2/batches_entries/add_invoice_attach")]
            public bool Enable_add_invoice_attachment { get; set; }
            [Description("vista/ar/2/batches_entries/add_credit_memo")]
            public bool Enable_add_credit_memo { get; set; }

            [Description("vista/ar/2/batches_entries/add_adjustment")]
            public bool Enable_add_adjust { get; set; }
        }
        

            /// <summary>
            /// Each of the three sections is set independently, and leaving one out disables only
            /// the handlers that read from it.
            /// </summary>
            public class Api
        {
            [Title("Customers")]
            public Customers Customers { get; set; }

            [Title("Batches")]
            public Batches Batches { get; set; }
            [Title("Batch Entries")]
            public BatchEntries BatchEntries { get; set; }
        }
    }
}
