/*
 * Exposes the em cache writer to the service runner under the name "spectrum/em/1 Cache Writer",
 * tied to EmCacheWriterConfig and SpectrumSystemConfig. Reader registration and change detection
 * come from EmCacheWriter, and the constructor only forwards its dependencies.
 */
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.em._1
{
    [ServiceRunner(
        "spectrum/em/1 Cache Writer",
        typeof(EmCacheWriterConfig),
        typeof(SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : EmCacheWriter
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
