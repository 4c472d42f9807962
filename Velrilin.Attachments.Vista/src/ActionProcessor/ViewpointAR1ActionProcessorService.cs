/*
 * Service-runner entry that handles queued actions for the Viewpoint AR version 1 interface. It
 * registers a single handler, Add, for the customers add route, switched by a flag from its own
 * config.
 */
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.AR.Customers;
using PriviNia.Core.SystemInterface;
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    /// <summary>
    /// The name here is the same text as ServiceName; the attribute also names the service config
    /// type and the system config type used as the base class's type arguments.
    /// </summary>
    [ServiceRunner("Viewpoint/ar/1 Action Processor", typeof(ViewpointAR1ActionProcessorConfig), typeof(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig))]
    public class ViewpointAR1ActionProcessorService : QueuedActionHandlerApiService<ViewpointAR1ActionProcessorConfig, Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig>
    {
        public const string ServiceName = "Viewpoint/ar/1 Action Processor";

        public ViewpointAR1ActionProcessorService(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // Enable_Add is read from Config once, during construction, and copied into the
            // handler's ProcessQueuedEvent flag.
            RegisterHandlerForDataObjectAction<Add>("Viewpoint/ar/1/customers/add", new PriviNia.Core.SystemInterface.QueuedActionHandlerConfig { ProcessQueuedEvent = Config.ApiConfig.Customers.Enable_Add });
        }
    }
}
