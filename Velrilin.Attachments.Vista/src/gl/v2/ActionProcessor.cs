/*
 * Hosts the queued action handlers for GL v2 resources. The constructor registers six resource
 * paths, each with a handler type and a ProcessQueuedEvent switch read from the matching Enable
 * flag in ActionProcessorConfig. Because of "?? true", a missing ApiConfig or a missing section
 * turns the handler on, and only an explicit false turns it off.
 */
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.gl.v2.transactions.refresh_cache;
using Velrilin.Attachments.Vista.gl.v2.trans_batches.add;
using Velrilin.Attachments.Vista.gl.v2.trans_batch_entries.add;
using Velrilin.Attachments.Vista.gl.v2.trans_batch_entries.add_many;
using Velrilin.Attachments.Vista.gl.v2.trans_batch_entries.upsert;

using InternalHandlerType = Velrilin.Attachments.Vista.gl.v2.transactions.refresh_cache.TransactionRefreshCache;

namespace Velrilin.Attachments.Vista.gl.v2;

/// <summary>
/// The attribute links ServiceName to the two config types that the service runner supplies to this
/// service.
/// </summary>
[ServiceRunner(ServiceName, typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
{
    public const string ServiceName = "vista/gl/2 Action Processor";

    public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken)
        : base(jobContext, cancellationToken)
    {
        var transactionsResource = "vista/gl/2/trans_batches/add";
        // Config comes from the base class. If Config, ApiConfig or TransBatches is null, the
        // chain yields null and the handler is enabled. Enable_add is a plain bool, so once
        // TransBatches exists its value is used as it is, and false is the type default.
        RegisterHandlerForDataObjectAction<Attachments.Vista.gl.v2.trans_batches.add.Handler>(transactionsResource, new QueuedActionHandlerConfig
        {
            ProcessQueuedEvent = Config?.ApiConfig?.TransBatches?.Enable_add ?? true
        });


        var transactionsEntriesResource = "vista/gl/2/trans_batch_entries/add";
        // This resource uses the add Handler in the trans_batch_entries namespace, with its own
        // flag in TransBatchEntries.
        RegisterHandlerForDataObjectAction<Attachments.Vista.gl.v2.trans_batch_entries.add.Handler>(transactionsEntriesResource,
            new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TransBatchEntries?.Enable_add ?? true
            });


        var transactionsEntriesManyResource = "vista/gl/2/trans_batch_entries/add_many_v2";
        // ManyActionHandler wraps the same single-entry add Handler that is registered above, so
        // add_many_v2 reuses its per-entry logic.
        RegisterHandlerForDataObjectAction<ManyActionHandler<Attachments.Vista.gl.v2.trans_batch_entries.add.Handler>>(
            transactionsEntriesManyResource,
            new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TransBatchEntries?.Enable_add_many_v2 ?? true
            });

        var transactionsEntriesManyV1Resource = "vista/gl/2/trans_batch_entries/add_many";
        // The older add_many path uses AddManyTransBatchEntryHandler and is gated by the separate
        // Enable_add_many flag.
        RegisterHandlerForDataObjectAction<AddManyTransBatchEntryHandler>(
            transactionsEntriesManyV1Resource,
            new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TransBatchEntries?.Enable_add_many ?? true
            });


        var transactionsBatchesUpsertResource = "vista/gl/2/trans_batches/upsert";
        // The upsert handler shares the TransBatches section with add but has its own
        // Enable_upsert switch.
        RegisterHandlerForDataObjectAction<UpsertTransBatchesHandler>(transactionsBatchesUpsertResource,
            new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.TransBatches?.Enable_upsert ?? true
            });

        var transactionsRefreshCacheResource = "vista/gl/2/transactions/refresh_cache";
        // InternalHandlerType is the alias declared at the top for TransactionRefreshCache.
        RegisterHandlerForDataObjectAction<InternalHandlerType>(transactionsRefreshCacheResource,
            new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Transactions?.Enable_refresh_cache ?? true
            });
    }
}
