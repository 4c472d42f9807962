/*
 * Binds the work-order action processor to its connector-app service-runner name, with the same
 * config types as the cloud variant. All behaviour comes from WoActionProcessor through the
 * forwarding constructor.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

[ServiceRunner("spectrum/wo/1 Action Processor - Connector App", typeof(WoActionProcessorConfig), typeof(ConfigModels.SpectrumSystemConfig))]
public class ConnectorAppActionProcessor : WoActionProcessor
{
    public ConnectorAppActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
    {
    }
}
