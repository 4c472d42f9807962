/*
 * Exposes the hilti action processor to the service runner under a separate Connector App name,
 * with the same config types as the cloud service runner. The constructor only forwards its
 * dependencies, so handler registration matches.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1
{
    [ServiceRunner(
        "spectrum/hilti/1 Action Processor - Connector App",
        typeof(HiltiActionProcessorConfig),
        typeof(SpectrumSystemConfig))]
    public class ConnectorAppActionProcessor : HiltiActionProcessor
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
}
