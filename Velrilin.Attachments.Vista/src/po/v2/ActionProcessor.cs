/*
 * Registers one handler type for each "vista/po/2/..." channel when the service is constructed.
 * Each registration gets a QueuedActionHandlerConfig whose ProcessQueuedEvent flag is true only
 * when the matching Enable_ switch in Config.ApiConfig is explicitly true. Every handler is
 * registered whatever the switch says, and the base class decides what a false flag means. Config
 * is read inside the constructor body, so it must already be filled in by the base constructor
 * before the first registration runs.
 */
using System;
using System.Threading;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.po.v2.po_batches.add;
using Velrilin.Attachments.Vista.po.v2.pending_po_headers.Add;
using Velrilin.Attachments.Vista.po.v2.po_batches.upsert;
using Velrilin.Attachments.Vista.po.v2.po_batches.post;
using Velrilin.Attachments.Vista.po.v2.po_batches.cancel;
using Velrilin.Attachments.Vista.po.v2.po_batch_entries.add;
using Velrilin.Attachments.Vista.po.v2.po_batch_entries.add_attach;
using Velrilin.Attachments.Vista.po.v2.receipt_batches.add;
using Velrilin.Attachments.Vista.po.v2.receipt_batches.upsert;
using Velrilin.Attachments.Vista.po.v2.receipt_batches.cancel;
using Velrilin.Attachments.Vista.po.v2.receipt_batches.post;
using Velrilin.Attachments.Vista.po.v2.receipt_bat_entries.add;
using Velrilin.Attachments.Vista.po.v2.co_batches.add;
using Velrilin.Attachments.Vista.po.v2.co_batch_entries.add;
using Velrilin.Attachments.Vista.po.v2.compliances.add;
using Velrilin.Attachments.Vista.po.v2.compliances.change;
using Velrilin.Attachments.Vista.po.v2.compliances.remove;
using Velrilin.Attachments.Vista.po.v2.co_batches.post;
using Velrilin.Attachments.Vista.po.v2.co_batches.cancel;
using Velrilin.Attachments.Vista.po.v2.purchase_orders.refresh_cache;
using Velrilin.Attachments.Vista.po.v2.co_batches.upsert;
using Velrilin.Attachments.Vista.po.v2.change_orders.refresh_cache;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.po.v2
{
    /// <summary>
    /// Ties ServiceName to the two config types, so the runner knows which settings to bind when it
    /// hosts this processor.
    /// </summary>
    [ServiceRunner(ServiceName, typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Public constant, so the attribute above and other callers use the same name string.
        /// </summary>
        public const string ServiceName = "vista/po/2 Action Processor";
        /// <summary>
        /// All registrations happen here, once per instance.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // po_batches
            var channel = "vista/po/2/po_batches/add";
            // The null-conditional chain plus "== true" turns any missing piece into false. For
            // example, if ApiConfig is null the chain gives null, and null == true is false, so
            // the flag defaults off rather than throwing.
            RegisterHandlerForDataObjectAction<po_batches.add.Handler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.po_batches?.Enable_add == true) });

            // pending_po_headers
            var newChannel = "vista/po/2/pending_po_headers/add";
            // Held in its own variable; the registrations below go back to reusing channel.
            RegisterHandlerForDataObjectAction<pending_po_headers.Add.Handler>(newChannel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.pending_po_headers?.Enable_add == true) });

            // po_batches
            channel = "vista/po/2/po_batches/upsert";
            // Upsert has its own Enable_upsert switch, separate from Enable_add on the same config
            // section.
            RegisterHandlerForDataObjectAction<PoBatchesUpsertHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.po_batches?.Enable_upsert == true) });

            // Post
            channel = "vista/po/2/po_batches/post";
            // Posting can be switched off while add and upsert stay on, because each action reads
            // its own flag.
            RegisterHandlerForDataObjectAction<PostPoBatchHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.po_batches?.Enable_post == true) });

            // cancel
            channel = "vista/po/2/po_batches/cancel";
            RegisterHandlerForDataObjectAction<CancelPoBatchHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.po_batches?.Enable_cancel == true) });

            // po_batch_entries
            channel = "vista/po/2/po_batch_entries/add";
            // Entries use the po_batch_entries config section, not po_batches.
            RegisterHandlerForDataObjectAction<po_batch_entries.add.Handler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.po_batch_entries?.Enable_add == true) });

            // po_batch_entries
            channel = "vista/po/2/po_batch_entries/add_attach";
            // The attachment action is gated by Enable_add_attach, independent of Enable_add on
            // the same section.
            RegisterHandlerForDataObjectAction<AddAttachmentHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.po_batch_entries?.Enable_add_attach == true) });

            // Add
            channel = "vista/po/2/receipt_batches/add";
            // Receipt batches repeat the add/upsert/cancel/post set, each reading its own switch
            // under receipt_batches.
            RegisterHandlerForDataObjectAction<receipt_batches.add.Handler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.receipt_batches?.Enable_add == true) });

            // Upsert
            channel = "vista/po/2/receipt_batches/upsert";
            RegisterHandlerForDataObjectAction<PoReceiptBatchesUpsert>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.receipt_batches?.Enable_upsert == true) });

            // cancel
            channel = "vista/po/2/receipt_batches/cancel";
            RegisterHandlerForDataObjectAction<CancelReceiptBatchHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.receipt_batches?.Enable_cancel == true) });

            // Post
            channel = "vista/po/2/receipt_batches/post";
            RegisterHandlerForDataObjectAction<PostReceiptBatchHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.receipt_batches?.Enable_post == true) });

            // receipt_bat_entries
            channel = "vista/po/2/receipt_bat_entries/add";
            // The switch is read from the ReceiptBatEntries config property, whose name differs
            // from the receipt_bat_entries channel segment.
            RegisterHandlerForDataObjectAction<receipt_bat_entries.add.Handler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.ReceiptBatEntries?.Enable_add == true) });

            // co_batches
            channel = "vista/po/2/co_batches/add";
            RegisterHandlerForDataObjectAction<co_batches.add.Handler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.co_batches?.Enable_add == true) });

            // co_batch_entries
            channel = "vista/po/2/co_batch_entries/add";
            // Entries use the co_batch_entries section, separate from co_batches.
            RegisterHandlerForDataObjectAction<co_batch_entries.add.Handler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.co_batch_entries?.Enable_add == true) });

            // compliances
            channel = "vista/po/2/compliances/add";
            // The three compliance actions share the compliances section but each reads its own
            // flag.
            RegisterHandlerForDataObjectAction<AddCompliancesHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.compliances?.Enable_add == true) });

            // compliances
            channel = "vista/po/2/compliances/change";
            RegisterHandlerForDataObjectAction<ChangeCompliancesHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.compliances?.Enable_change == true) });

            // compliances
            channel = "vista/po/2/compliances/remove";
            RegisterHandlerForDataObjectAction<RemoveCompliancesHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.compliances?.Enable_remove == true) });

            // Co Batches Post
            channel = "vista/po/2/co_batches/post";
            // Change-order batches follow the same per-action pattern; their upsert is registered
            // further down.
            RegisterHandlerForDataObjectAction<CoBatchesPostHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.co_batches?.Enable_post == true) });

            // cancel
            channel = "vista/po/2/co_batches/cancel";
            RegisterHandlerForDataObjectAction<CancelCoBatchesHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.co_batches?.Enable_cancel == true) });

            // refresh_many
            channel = "vista/po/2/purchase_orders/refresh_many";
            // ManyActionHandler wraps the same handler type that is registered for refresh_cache
            // below. The two channels read separate flags, so the bulk form can be enabled without
            // the single one, or the other way round.
            RegisterHandlerForDataObjectAction<ManyActionHandler<RefreshCachePurchaseOrdersHandler>>(channel,
                new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.purchase_orders?.Enable_refresh_many == true) });

            // refresh_cache
            channel = "vista/po/2/purchase_orders/refresh_cache";
            // The single-item form of the purchase-order cache refresh, gated by
            // Enable_refresh_cache.
            RegisterHandlerForDataObjectAction<RefreshCachePurchaseOrdersHandler>(channel,
                new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.purchase_orders?.Enable_refresh_cache == true) });

            // co_batches
            channel = "vista/po/2/co_batches/upsert";
            // Reads co_batches.Enable_upsert, separate from that section's add, post and cancel
            // switches.
            RegisterHandlerForDataObjectAction<PoCoBatchesUpsertHandler>(channel, new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.co_batches?.Enable_upsert == true) });

            // refresh_cache
            channel = "vista/po/2/change_orders/refresh_cache";
            // Change orders get the same single and bulk refresh pair as purchase orders.
            RegisterHandlerForDataObjectAction<PoChangeOrdersRefreshCacheHandler>(channel,
                new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.change_orders?.Enable_refresh_cache == true) });

            channel = "vista/po/2/change_orders/refresh_many";
            // The bulk variant again wraps the single handler type in ManyActionHandler, gated by
            // its own Enable_refresh_many.
            RegisterHandlerForDataObjectAction<ManyActionHandler<PoChangeOrdersRefreshCacheHandler>>(channel,
                new QueuedActionHandlerConfig { ProcessQueuedEvent = (Config?.ApiConfig?.change_orders?.Enable_refresh_many == true) });
        }
    }
}
