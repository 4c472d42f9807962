/*
 * Registers two service-runner hosts for the AP cache writer, one for the cloud service and one
 * for the connector app, and both use ApCacheWriterConfig with SpectrumSystemConfig. Neither adds
 * behaviour, and both forward all arguments to ApCacheWriter. Unlike the action processors, these
 * constructors take the cancellation token last.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1
{
    [ServiceRunner("spectrum/ap/1 Cache Writer", typeof(ApCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : ApCacheWriter
    {
        public CloudServiceCacheWriter(
            IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {

        }
    }

    /// <summary>
    /// The runner name is the only difference from CloudServiceCacheWriter.
    /// </summary>
    [ServiceRunner("spectrum/ap/1 Cache Writer - Connector App", typeof(ApCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : ApCacheWriter
    {
        public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {

        }
    }

}
