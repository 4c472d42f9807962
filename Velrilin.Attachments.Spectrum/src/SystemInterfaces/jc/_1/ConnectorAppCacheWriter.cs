/*
 * Exposes the same jc cache writer under a second service runner name for the Connector App. It
 * uses identical configuration types and has no behaviour of its own beyond what the CacheWriter
 * base provides.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    [ServiceRunner("spectrum/jc/1 Cache Writer - Connector App", typeof(JcCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : CacheWriter
    {
        public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
        : base(jobContext, httpClientFactory, logger, cancellationToken)
        {

        }
    }
}
