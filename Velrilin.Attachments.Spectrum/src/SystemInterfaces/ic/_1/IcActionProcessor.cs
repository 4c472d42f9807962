/*
 * Defines the IC action processor, which takes queued actions and routes each one to a handler by
 * data object pointer. The two concrete classes differ only in the name given to ServiceRunner and
 * get all behaviour from the abstract base. The base constructor registers three handlers, each
 * switched on by its own flag in IcActionProcessorConfig.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inventory_items.add;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inv_transactions.upsert;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.job_requisition.add;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1
{
    /// <summary>
    /// Both runner names use the same config types, so one configuration shape serves either
    /// registration.
    /// </summary>
    [ServiceRunner("spectrum/ic/1 Action Processor", typeof(IcActionProcessorConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceActionProcessor : IcActionProcessor
    {
        public CloudServiceActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken,
            IHttpClientFactory httpClientFactory, ILogger logger)
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }

    [ServiceRunner("spectrum/ic/1 Action Processor - Connector App", typeof(IcActionProcessorConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppActionProcessor : IcActionProcessor
    {
        public ConnectorAppActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken,
            IHttpClientFactory httpClientFactory, ILogger logger)
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }

    public abstract class IcActionProcessor : QueuedActionHandlerApiServiceV2<IcActionProcessorConfig, SpectrumSystemConfig>
    {
        protected IcActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken,
            IHttpClientFactory httpClientFactory, ILogger logger)
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            // Each flag is read through a null-conditional chain with a ?? false fallback, so an
            // absent config, ApiConfig or section leaves that handler's ProcessQueuedEvent false
            // instead of throwing. For example, a config with no JobRequisitions section disables
            // job_requisitions/add, while the other two follow their own flags.
            RegisterHandlerForDataObjectAction<UpsertInventoryTransactionsHandler>("spectrum/ic/1/inv_transactions/upsert",
                new QueuedActionHandlerConfig {ProcessQueuedEvent = Config?.ApiConfig?.InventoryTransactions?.Enable_Upsert ?? false});
            RegisterHandlerForDataObjectAction<AddJobRequisitionHandler>("spectrum/ic/1/job_requisitions/add", new QueuedActionHandlerConfig
            {ProcessQueuedEvent = Config?.ApiConfig?.JobRequisitions?.Enable_add ?? false});
            RegisterHandlerForDataObjectAction<IcInventoryItemsAddHandler>("spectrum/ic/1/inventory_items/add", new QueuedActionHandlerConfig
                { ProcessQueuedEvent = Config?.ApiConfig?.InventoryItems?.Enable_add ?? false });
        }
    }
}
