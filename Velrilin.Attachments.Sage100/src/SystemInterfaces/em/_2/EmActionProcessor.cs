/*
 * Registers the equipment add and change actions with the V2 queued-action base service, pairing
 * each action endpoint from EmConstants with its handler type. The runner name is taken from
 * EmConstants.ActionProcessorName, so it is the same value defined there. Each action's
 * queued-event processing follows its Enable flag in EmActionProcessorConfig.
 */
using System.Net.Http;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.SystemInterfaces.em._2.equipment.add;
using Velrilin.Attachments.Sage100.SystemInterfaces.em._2.equipment.change;
using System.Threading;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.em._2
{
    [ServiceRunner(EmConstants.ActionProcessorName, typeof(EmActionProcessorConfig), typeof(Sage100SystemConfig))]
    public class EmActionProcessor : QueuedActionHandlerApiServiceV2<EmActionProcessorConfig, Sage100SystemConfig>
    {
        public EmActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger)
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            //Equipment
            RegisterHandlerForDataObjectAction<AddEquipmentActionHandler>(EmConstants.Equipment.AddActionEndpoint, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.Equipment?.Enable_add ?? false
            });

            RegisterHandlerForDataObjectAction<ChangeEquipmentActionHandler>(EmConstants.Equipment.ChangeActionEndpoint, new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config.ApiConfig?.Equipment?.Enable_change ?? false
            });
        }
    }
}
