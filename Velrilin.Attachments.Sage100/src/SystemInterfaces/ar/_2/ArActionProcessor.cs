/*
 * Registers the four queued receivable actions (client add and change, job add and change) with
 * the V2 queued-action base service, each tied to its handler type and action name. Whether each
 * action's queued events are processed follows the matching Enable flag in the processor config.
 */
using System.Net.Http;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.ar.v2;
using System.Threading;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients.add;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients.change;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs.add;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.jobs.change;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2
{
    /// <summary>
    /// The attribute binds the runner name below to the processor's config type and the Sage 100
    /// system config type.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(ArActionProcessorConfig), typeof(Sage100SystemConfig))]
    public class ArActionProcessor : QueuedActionHandlerApiServiceV2<ArActionProcessorConfig, Sage100SystemConfig>
    {
        public const string ServiceRunnerName = "sage100/ar/2 Action Processor";

        /// <summary>
        /// Registration happens in the constructor, after the base constructor has run, and reads
        /// Config at that point.
        /// </summary>
        public ArActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger)
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            //clients
            RegisterHandlerForDataObjectAction<AddReceivableClientActionHandler>(ArConstants.Clients.Actions.add, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.Clients?.Enable_add ?? false
            });

            RegisterHandlerForDataObjectAction<ChangeReceivableClientActionHandler>(ArConstants.Clients.Actions.change, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.Clients?.Enable_change ?? false
            });

            //jobs
            RegisterHandlerForDataObjectAction<AddJobActionHandler>(ArConstants.Jobs.actions.add, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.Jobs?.Enable_add ?? false
            });

            RegisterHandlerForDataObjectAction<ChangeJobActionHandler>(ArConstants.Jobs.actions.change, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.Jobs?.Enable_change ?? false
            });
        }
    }
}
