/*
 * Exposes the same em cache writer to the service runner under a separate Connector App name, with
 * the same two config types. The constructor only forwards its dependencies, so behaviour matches
 * the cloud service runner.
 */
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.em._1
{
    [ServiceRunner(
        "spectrum/em/1 Cache Writer - Connector App",
        typeof(EmCacheWriterConfig),
        typeof(SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : EmCacheWriter
    {
        public ConnectorAppCacheWriter(
            IServiceJobContext jobContext,
            System.Net.Http.IHttpClientFactory httpClientFactory,
            ILogger logger,
            System.Threading.CancellationToken cancellationToken
            ) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
