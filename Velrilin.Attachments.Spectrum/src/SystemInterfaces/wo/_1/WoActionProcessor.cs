/*
 * Registers the single wo_sites/add action with AddWOSitesHandler. ProcessQueuedEvent follows
 * Sites.Enable_add, and a missing config or section falls back to false, so the action stays
 * registered but its queued events are not processed.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1.wo_sites.add;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

public abstract class WoActionProcessor : QueuedActionHandlerApiServiceV2<WoActionProcessorConfig, SpectrumSystemConfig>
{
    protected WoActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger)
        : base(jobContext, cancellationToken, httpClientFactory, logger)
    {
        // /wo/1/wo_sites/add
        RegisterHandlerForDataObjectAction<AddWOSitesHandler>(
            "spectrum/wo/1/wo_sites/add",  
            new() { ProcessQueuedEvent = Config?.ApiConfig?.Sites?.Enable_add ?? false }
        );
    }
}
