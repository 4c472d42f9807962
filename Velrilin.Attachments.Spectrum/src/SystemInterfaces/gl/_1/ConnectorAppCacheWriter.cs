/*
 * A second runnable gl cache writer, registered as the Connector App variant with the same two
 * config types; it adds no behaviour and passes every constructor argument straight to
 * GlCacheWriter.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.gl._1
{
    [ServiceRunner("spectrum/gl/1 Cache Writer - Connector App", typeof(GlCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : GlCacheWriter
    {
        public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
