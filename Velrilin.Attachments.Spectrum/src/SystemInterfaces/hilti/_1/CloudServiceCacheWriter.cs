/*
 * Exposes HiltiCacheWriter to the service runner under the name "spectrum/hilti/1 Cache Writer",
 * with HiltiCacheWriterConfig and SpectrumSystemConfig. The constructor only forwards its
 * dependencies.
 */
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hilti._1
{
    [ServiceRunner(
        "spectrum/hilti/1 Cache Writer",
        typeof(HiltiCacheWriterConfig),
        typeof(SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : HiltiCacheWriter
    {
        public CloudServiceCacheWriter(
            IServiceJobContext jobContext,
            System.Net.Http.IHttpClientFactory httpClientFactory,
            ILogger logger,
            System.Threading.CancellationToken cancellationToken
            ) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
