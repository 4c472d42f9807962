/*
 * Concrete sa cache writer offered to the service runner as "spectrum/sa/1 Cache Writer"; it only
 * forwards its constructor arguments, and readers and change detection come from SaCacheWriter.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using System.Net.Http;
using System.Threading;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.sa._1
{
    [ServiceRunner("spectrum/sa/1 Cache Writer", typeof(SaCacheWriterConfig), typeof(ConfigModels.SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : SaCacheWriter
    {
        public CloudServiceCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
