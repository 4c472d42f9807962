/*
 * Sets up a queued-action service for vista/ms/2. The constructor links each action pointer string
 * to a handler type through RegisterHandlerForDataObjectAction. Each link comes with a new
 * QueuedActionHandlerConfig whose ProcessQueuedEvent flag is copied from one boolean in
 * ActionProcessorConfig.ApiConfig. Quotes, quote price overrides, ticket batches, ticket batch
 * entries, invoice batches and invoice batch entries each have their own group of pointers and
 * flags. The flags are copied into the configs once, during construction, and this class reads
 * Config nowhere else; all later processing belongs to the base class.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ms.v2.quote_prc_override.add;
using Velrilin.Attachments.Vista.ms.v2.quote_prc_override.change;
using Velrilin.Attachments.Vista.ms.v2.invoice_batch_entries.add;
using Velrilin.Attachments.Vista.ms.v2.invoice_batches.cancel;
using Velrilin.Attachments.Vista.ms.v2.invoice_batches.post;
using Velrilin.Attachments.Vista.ms.v2.invoice_batches.upsert;
using Velrilin.Attachments.Vista.ms.v2.invoice_batch_entries.remove;
using Velrilin.Attachments.Vista.ms.v2.ticket_batch_entries.add;
using Velrilin.Attachments.Vista.ms.v2.ticket_batch_entries.remove;
using Velrilin.Attachments.Vista.ms.v2.quotes.add;
using Velrilin.Attachments.Vista.ms.v2.quotes.add_detail;
using Velrilin.Attachments.Vista.ms.v2.quotes.change_detail;
using Velrilin.Attachments.Vista.ms.v2.ticket_batches.cancel;
using Velrilin.Attachments.Vista.ms.v2.ticket_batches.post;
using Velrilin.Attachments.Vista.ms.v2.ticket_batches.upsert;
using Velrilin.Attachments.Vista.ms.v2.quotes.change;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Threading;


namespace Velrilin.Attachments.Vista.ms.v2
{
    /// <summary>
    /// Registers the class with the service runner, with ActionProcessorConfig and
    /// ViewpointSystemConfig as its two config types. The name text here is the same as
    /// ServiceName, and the two must be kept identical when either is renamed.
    /// </summary>
    [ServiceRunner("vista/ms/2 Action Processor", typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Exposes the runner name as a constant; its text must match the attribute above for both
        /// to name the same service.
        /// </summary>
        public const string ServiceName = "vista/ms/2 Action Processor";

        /// <summary>
        /// Config is inherited, and the base constructor has already run, so anything it assigns is
        /// visible here. Every gate starts with Config?.ApiConfig?. and ends with ?? false, so a
        /// null Config or ApiConfig short-circuits the whole chain to false instead of throwing.
        /// For example, with Config null, Config?.ApiConfig?.Quotes?.Enable_Add is null, and ??
        /// turns it into false.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            var Quote_Add_Action = "vista/ms/2/quote_prc_override/add";
            var Quote_Add_Config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.QuotePriceOverride?.Enable_Add ?? false
            };
            // The handler is registered whatever the flag says; false only sets ProcessQueuedEvent
            // on its config, and the base class decides what that means.
            RegisterHandlerForDataObjectAction<AddQuotePrcOverrideHandler>(Quote_Add_Action, Quote_Add_Config);
           
            var Quote_Change_Action = "vista/ms/2/quote_prc_override/change";
            var Quote_Change_Config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.QuotePriceOverride.Enable_Change ?? false
            };
            RegisterHandlerForDataObjectAction<MsQuotePrcOverridesChangeHandler>(Quote_Change_Action, Quote_Change_Config);

            // Quote actions use four pointers with one flag each in ApiConfig.Quotes, so
            // add_detail and change_detail can be switched apart from add and change.
            var add1action = "vista/ms/2/quotes/add";
            var add1config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Quotes?.Enable_Add ?? false
            };
            RegisterHandlerForDataObjectAction<AddQuoteHandler>(add1action, add1config);

            var add2action = "vista/ms/2/quotes/add_detail";
            var add2config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Quotes?.Enable_Add_Detail ?? false
            };
            RegisterHandlerForDataObjectAction<AddQuoteDetailsHandler>(add2action, add2config);

            var change1action = "vista/ms/2/quotes/change";
            var change1config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Quotes?.Enable_Change ?? false
            };
            RegisterHandlerForDataObjectAction<ChangeQuoteHandler>(change1action, change1config);

            var change2action = "vista/ms/2/quotes/change_detail";
            var change2config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Quotes?.Enable_Change_Detail ?? false
            };
            RegisterHandlerForDataObjectAction<ChangeQuoteDetailHandler>(change2action, change2config);

            var add3action = "vista/ms/2/quote_prc_override/add";
            var add3config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.QuotePriceOverride?.Enable_Add ?? false
            };
            RegisterHandlerForDataObjectAction<AddQuotePrcOverrideHandler>(add3action, add3config);
           
            var change3action = "vista/ms/2/quote_prc_override/change";
            var change3config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.QuotePriceOverride.Enable_Change ?? false
            };
            RegisterHandlerForDataObjectAction<MsQuotePrcOverridesChangeHandler>(change3action, change3config);

            //ticket batches
            var Upsert_TB_action = "vista/ms/2/ticket_batches/upsert";
            // Upsert, post and cancel of ticket batches read three separate flags in
            // TicketBatches. Entry add and remove read TicketBatchEntries instead, so batch
            // actions and entry actions are enabled independently.
            var Upsert_TB_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TicketBatches.Enable_Upsert ?? false
            };
            RegisterHandlerForDataObjectAction<MsTicketBatchesUpsertHandler>(Upsert_TB_action, Upsert_TB_config);

            var Post_TB_action = "vista/ms/2/ticket_batches/post";
            var Post_TB_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TicketBatches.Enable_Post ?? false
            };
            RegisterHandlerForDataObjectAction<PostTicketBatchHandler>(Post_TB_action, Post_TB_config);

            var Add_TB_entries_action = "vista/ms/2/ticket_batch_entries/add";
            var Add_TB_entries_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TicketBatchEntries.Enable_Add ?? false
            };
            RegisterHandlerForDataObjectAction<MsTicketBatchEntriesAddHandler>(Add_TB_entries_action, Add_TB_entries_config);

            var Cancel_TB_action = "vista/ms/2/ticket_batches/cancel";
            var Cancel_TB_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TicketBatches.Enable_Cancel ?? false
            };
            RegisterHandlerForDataObjectAction<CancelTicketBatchHandler>(Cancel_TB_action, Cancel_TB_config);

            var Remove_TB_entries_action = "vista/ms/2/ticket_batch_entries/remove";
            var Remove_TB_entries_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TicketBatchEntries.Enable_Remove ?? false
            };
            RegisterHandlerForDataObjectAction<RemoveTicketBatchEntryHandler>(Remove_TB_entries_action, Remove_TB_entries_config);

            //invoice batches

            var Post_IB_action = "vista/ms/2/invoice_batches/post";
            // Invoice batches follow the ticket batch layout: InvoiceBatches gates post, upsert
            // and cancel, and InvoiceBatchEntries gates entry add and remove.
            var Post_IB_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.InvoiceBatches.Enable_Post ?? false
            };
            RegisterHandlerForDataObjectAction<PostInvoiceBatchHandler>(Post_IB_action, Post_IB_config);

            var Upsert_IB_action = "vista/ms/2/invoice_batches/upsert";
            var Upsert_IB_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.InvoiceBatches.Enable_Upsert ?? false
            };
            RegisterHandlerForDataObjectAction<MsInvoiceBatchesUpsertHandler>(Upsert_IB_action, Upsert_IB_config);

            // The entry pointers use the inv_batch_entries segment, not the invoice_batch_entries
            // namespace name. This is the same text as the InvoiceBatchEntries Description
            // attributes and the pointer CacheWriter registers its entry reader under.
            var Remove_IB_entires_action = "vista/ms/2/inv_batch_entries/remove";
            var Remove_IB_entires_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.InvoiceBatchEntries.Enable_Remove ?? false
            };
            RegisterHandlerForDataObjectAction<MsInvoiceBatchEntriesRemoveHandler>(Remove_IB_entires_action, Remove_IB_entires_config);

            var Add_IB_entires_action = "vista/ms/2/inv_batch_entries/add";
            var Add_IB_entires_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.InvoiceBatchEntries.Enable_Add ?? false
            };
            RegisterHandlerForDataObjectAction<MsInvoiceBatchEntriesAddHandler>(Add_IB_entires_action, Add_IB_entires_config);

            var Cancel_IB_action = "vista/ms/2/invoice_batches/cancel";
            var Cancel_IB_config = new QueuedActionHandlerConfig()
            {
                ProcessQueuedEvent = Config?.ApiConfig?.InvoiceBatches.Enable_Cancel ?? false
            };
            RegisterHandlerForDataObjectAction<CancelInvoiceBatchHandler>(Cancel_IB_action, Cancel_IB_config);
        }
    }
}
