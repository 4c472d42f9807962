/*
 * Holds the per-action on/off switches that ActionProcessor copies into each handler's
 * ProcessQueuedEvent flag, grouped into six nested classes under ApiConfig. Every bool starts
 * false, so a new instance leaves all actions off until a setting turns them on. Title and
 * Description come from the config schema attribute namespace. ActionProcessor does not read them;
 * it hard-codes the pointer each flag gates.
 */
using PriviNia.Core.SystemInterface;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.ms.v2
{
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        [Title("vista/ms/2")]
        public Api ApiConfig { get; set; }

        public ActionProcessorConfig()
        {
            // Creates all six groups, so a default-constructed instance has no null branch under
            // ApiConfig for ActionProcessor's chains to fall through.
            ApiConfig = new Api()
            {
                Quotes = new Quotes(),
                QuotePriceOverride = new QuotePriceOverride(),
                TicketBatches = new TicketBatches(),
                TicketBatchEntries = new TicketBatchEntries(),
                InvoiceBatches = new InvoiceBatches(),
                InvoiceBatchEntries = new InvoiceBatchEntries()
            };
         }


        /// <summary>
        /// Group container. Each property names one entity, and its type holds that entity's flags,
        /// read in ActionProcessor as Config.ApiConfig, then the group, then the flag.
        /// </summary>
        public class Api
        {
            [Title("Quotes")]
            public Quotes Quotes { get; set; }

            [Title("Quote Price Override")]
            public QuotePriceOverride QuotePriceOverride { get; set; }

            [Title("Ticket Batches")]
            public TicketBatches TicketBatches { get; set; }

            [Title("Ticket Batch Entries")]
            public TicketBatchEntries TicketBatchEntries { get; set; }

            [Title("Invoice Batches")]
            public InvoiceBatches InvoiceBatches { get; set; }

            [Title("Invoice Batch Entries")]
            public InvoiceBatchEntries InvoiceBatchEntries { get; set; }
        }

        /// <summary>
        /// Four independent flags, so add_detail and change_detail can be enabled apart from add
        /// and change.
        /// </summary>
        public class Quotes
        {
            [Description("vista/ms/2/quotes/add")]
            public bool Enable_Add { get; set; }

            [Description("vista/ms/2/quotes/change")]
            public bool Enable_Change { get; set; }

            [Description("vista/ms/2/quotes/add_detail")]
            public bool Enable_Add_Detail { get; set; }

            [Description("vista/ms/2/quotes/change_detail")]
            public bool Enable_Change_Detail { get; set; }
        }

        public class QuotePriceOverride
        {
            [Description("vista/ms/2/quotes/quote_prc_override")]
            public bool Enable_Add { get; set; }

            [Description("vista/ms/2/quote_prc_overrides/change")]
            public bool Enable_Change { get; set; }
        }

        /// <summary>
        /// Covers cancel, post and upsert only; entry add and remove are in TicketBatchEntries.
        /// </summary>
        public class TicketBatches
        {
            [Description("vista/ms/2/ticket_batches/upsert")]
            public bool Enable_Upsert { get; set; }

            [Description("vista/ms/2/ticket_batches/post")]
            public bool Enable_Post { get; set; }

            [Description("vista/ms/2/ticket_batches/cancel")]
            public bool Enable_Cancel { get; set; }
        }

        public class TicketBatchEntries
        {
            [Description("vista/ms/2/ticket_batch_entries/remove")]
            public bool Enable_Remove { get; set; }

            [Description("vista/ms/2/ticket_batche_entries/add")]
            public bool Enable_Add { get; set; }
        }

        public class InvoiceBatches
        {
            [Description("vista/ms/2/invoice_batches/upsert")]
            public bool Enable_Upsert { get; set; }

            [Description("vista/ms/2/invoice_batches/post")]
            public bool Enable_Post { get; set; }

            [Description("vista/ms/2/invoice_batches/cancel")]
            public bool Enable_Cancel { get; set; }
        }

        public class InvoiceBatchEntries
        {
            [Description("vista/ms/2/inv_batch_entries/remove")]
            public bool Enable_Remove { get; set; }

            [Description("vista/ms/2/inv_batch_entries/add")]
            public bool Enable_Add { get; set; }
        }
    }
}
