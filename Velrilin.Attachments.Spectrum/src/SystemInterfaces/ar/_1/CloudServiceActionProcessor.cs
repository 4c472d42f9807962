/*
 * Concrete AR action-processor runner. It inherits the full handler table from ArActionProcessor
 * and passes every dependency straight to the base constructor.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.change_order.upsert;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    /// <summary>
    /// The attribute gives the runner its display name and binds ArActionProcessorConfig and
    /// SpectrumSystemConfig as its two config types.
    /// </summary>
    [ServiceRunner("spectrum/ar/1 Action Processor", typeof(ArActionProcessorConfig), typeof(Velrilin.Attachments.Spectrum.ConfigModels.SpectrumSystemConfig))]
    public class CloudServiceActionProcessor : ArActionProcessor
    {
        public CloudServiceActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }
}
