/*
 * Exposes the hilti action processor to the service runner under the name "spectrum/hilti/1 Action
 * Processor", tied to HiltiActionProcessorConfig and SpectrumSystemConfig. The constructor only
 * forwards its dependencies to HiltiActionProcessor.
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
        "spectrum/hilti/1 Action Processor",
        typeof(HiltiActionProcessorConfig),
        typeof(SpectrumSystemConfig))]
    public class CloudServiceActionProcessor : HiltiActionProcessor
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
}
