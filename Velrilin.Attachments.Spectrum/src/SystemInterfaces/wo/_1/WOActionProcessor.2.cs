/*
 * Defines the work-order action processor services. Two concrete classes register the same
 * behaviour under the cloud and connector-app service names, differing only in their ServiceRunner
 * attribute. The shared abstract base maps the WO site add action to AddWOSitesHandler. Queued add
 * events are processed only when the Sites add switch in the processor config is true.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces._Shared;
using Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1.wo_sites.add;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

[ServiceRunner(WoConstants.ActionProcessorName, typeof(WoActionProcessorConfig), typeof(SpectrumSystemConfig))]
public class CloudServiceActionProcessor : WoActionProcessor
{
    public CloudServiceActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger)
        : base(jobContext, cancellationToken, httpClientFactory, logger)
    {
    }
}

[ServiceRunner(WoConstants.ConnectorAppActionProcessorName, typeof(WoActionProcessorConfig), typeof(SpectrumSystemConfig))]
public class ConnectorAppActionProcessor : WoActionProcessor
{
    public ConnectorAppActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger)
        : base(jobContext, cancellationToken, httpClientFactory, logger)
    {
    }
}

public abstract class WoActionProcessor : QueuedActionHandlerApiServiceV2<
    WoActionProcessorConfig,
    SpectrumSystemConfig>
{
    protected WoActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
    {
        // Config is read during construction. A null Config, ApiConfig or Sites makes the
        // comparison false, so the handler is registered with processing turned off.
        RegisterHandlerForDataObjectAction<AddWOSitesHandler>(
            WoConstants.WoSite.Actions.add,
            new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.Sites?.Enable_add == true
            }
        );
    }
}
