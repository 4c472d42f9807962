/*
 * Base class for the hilti action processors. Its constructor registers the
 * add-equipment-location-transfer handler for one data-object action pointer, so queued actions at
 * that pointer are routed to it. Processing of those queued events stays off unless the config
 * enables it.
 */
using System.Threading;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using System.Net.Http;

using PriviNia.Core.ConfigModels;
using PriviNia.Core.SystemInterface;



namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1
{
    public abstract class HiltiActionProcessor : QueuedActionHandlerApiServiceV2<HiltiActionProcessorConfig, SpectrumSystemConfig>
    {
        protected HiltiActionProcessor(
            IServiceJobContext jobContext,
            CancellationToken cancellationToken,
            IHttpClientFactory httpClientFactory,
            ILogger logger)
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            // EQ LOC Transfer
            var transferDataObjectPointer = "spectrum/hilti/1/eq_loc_transfer/add";
            // ProcessQueuedEvent is false when Config, ApiConfig or EqLocTransfer is null, or when
            // Enable_Add is false.
            RegisterHandlerForDataObjectAction<equipment_location_transfer.@add.AddEquipmentLocationTransferHandler>(
                transferDataObjectPointer,
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = this.Config?.ApiConfig?.EqLocTransfer?.Enable_Add ?? false
                });
        }
    }
}
