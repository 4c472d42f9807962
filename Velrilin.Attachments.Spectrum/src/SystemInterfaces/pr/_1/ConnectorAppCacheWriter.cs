/*
 * Registers the same PrCacheWriter behaviour a second time, under the Connector App runner name
 * and with the same config types. It adds no logic and forwards its job context, HTTP client
 * factory, logger and token to the base class.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1;

using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using System.Net.Http;
using GnetLogger;
using System.Threading;

[ServiceRunner("spectrum/pr/1 Cache Writer - Connector App", typeof(PrCacheWriterConfig), typeof(SpectrumSystemConfig))]
public class ConnectorAppCacheWriter : PrCacheWriter
{
    public ConnectorAppCacheWriter(
        IServiceJobContext jobContext,
        IHttpClientFactory httpClientFactory,
        ILogger logger,
        CancellationToken cancellationToken
    ) : base(
        jobContext,
        httpClientFactory,
        logger,
        cancellationToken
    )
    { 
    }
}
