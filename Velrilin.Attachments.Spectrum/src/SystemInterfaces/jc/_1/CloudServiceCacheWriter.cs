/*
 * Registers the shared jc cache writer with the service runner under the name "spectrum/jc/1 Cache
 * Writer". All readers, upload flags and change-detector keys come from the CacheWriter base.
 */
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    [ServiceRunner("spectrum/jc/1 Cache Writer", typeof(JcCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : CacheWriter
    {
        public CloudServiceCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
