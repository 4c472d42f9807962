/*
 * Concrete gl cache writer offered to the service runner as "spectrum/gl/1 Cache Writer"; it only
 * forwards its constructor arguments, and all reader registration and change detection come from
 * GlCacheWriter.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1
{
    [ServiceRunner("spectrum/gl/1 Cache Writer", typeof(GlCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : GlCacheWriter
    {
        public CloudServiceCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
