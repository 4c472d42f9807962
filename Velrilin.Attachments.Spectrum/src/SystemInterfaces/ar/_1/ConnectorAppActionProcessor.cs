/*
 * Connector App variant of the AR action-processor runner. Its registrations are the same as the
 * cloud runner's. Only the ServiceRunner name differs.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_order.upsert;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    /// <summary>
    /// The name carries the " - Connector App" suffix. The config types are the same two as in the
    /// cloud runner.
    /// </summary>
    [ServiceRunner("spectrum/ar/1 Action Processor - Connector App", typeof(ArActionProcessorConfig), typeof(Velrilin.Attachments.Spectrum.ConfigModels.SpectrumSystemConfig))]
    public class ConnectorAppActionProcessor : ArActionProcessor
    {
        public ConnectorAppActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }
}
