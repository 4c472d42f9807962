/*
 * Hosts the queued action handlers for spectrum/ec/1. Two runner classes register the same
 * processor under different service names, one for the cloud service and one for the connector
 * app, and add nothing else. The shared base constructor registers a handler for meter history
 * adds and one for equipment adds. Each is switched on by its own flag in EcActionProcessorConfig,
 * whose constructor fills in the nested sections so a freshly built config has every flag to read.
 */
using System.Threading;
using GnetLogger;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Net.Http;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.meter_histories.@add;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1
{
    [ServiceRunner(
        "spectrum/ec/1 Action Processor",
        typeof(EcActionProcessorConfig),
        typeof(SpectrumSystemConfig)
    )]
    public class CloudServiceActionProcessor : EcActionProcessor
    {
        public CloudServiceActionProcessor(
            IServiceJobContext jobContext,
            CancellationToken cancellationToken,
            IHttpClientFactory httpClientFactory,
            ILogger logger) 
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }

    [ServiceRunner(
        "spectrum/ec/1 Action Processor - Connector App",
        typeof(EcActionProcessorConfig),
        typeof(SpectrumSystemConfig)
    )]
    public class ConnectorAppActionProcessor : EcActionProcessor
    {
        public ConnectorAppActionProcessor(
            IServiceJobContext jobContext,
            CancellationToken cancellationToken,
            IHttpClientFactory httpClientFactory,
            ILogger logger) 
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }

    public abstract class EcActionProcessor : QueuedActionHandlerApiServiceV2
        <EcActionProcessorConfig, SpectrumSystemConfig>
    {
        protected EcActionProcessor(
            IServiceJobContext jobContext, 
            CancellationToken cancellationToken, 
            IHttpClientFactory httpClientFactory, 
            ILogger logger) 
            : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            // The flag only decides whether queued events are processed; the handler is registered
            // either way. If Config or any section on the path is null, the null-conditional chain
            // yields null and the flag falls back to false.
            RegisterHandlerForDataObjectAction<AddMeterHistoriesHandler>(
                "spectrum/ec/1/meter_histories/add",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.MeterHistories?.Enable_Add ?? false
                });

            // Registered the same way as the meter history handler, gated by Equipment.Enable_add.
            RegisterHandlerForDataObjectAction<SystemInterfaces.ec._1.Equipment.Add.AddEquipmentActionHandler>(
                "spectrum/ec/1/equipment/add",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Equipment?.Enable_add ?? false
                });
        }
    }

    public class EcActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Builds ApiConfig and both sections up front, so a default config has every flag present
        /// and set to false, the bool default.
        /// </summary>
        public EcActionProcessorConfig()
        {
            ApiConfig = new Api()
            {
                MeterHistories = new MeterHistory(),
                Equipment = new Equipment()
            };
        }
        [Title("spectrum/ec/1")]
        public Api ApiConfig { get; set; }

        public class Api
        {
            [Title("Meter Histories")]
            public MeterHistory MeterHistories { get; set; }
            [Title("Equipment")]
            public Equipment Equipment { get; set; }
        }

        public class MeterHistory
        {
            [Description("spectrum/ec/1/meter_histories/add")]
            public bool Enable_Add { get; set; }
        }

        public class Equipment
        {
            [Description("spectrum/ec/1/equipment/add")]
            public bool Enable_add { get; set; }
        }
    }

}
