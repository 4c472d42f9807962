/*
 * Connector App variant of the sa cache writer, registered under its own runner name with the same
 * config types; it adds nothing beyond passing every constructor argument to SaCacheWriter.
 */
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using System.Threading;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.sa._1
{
    [ServiceRunner("spectrum/sa/1 Cache Writer - Connector App", typeof(SaCacheWriterConfig), typeof(ConfigModels.SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : SaCacheWriter
    {
        public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
