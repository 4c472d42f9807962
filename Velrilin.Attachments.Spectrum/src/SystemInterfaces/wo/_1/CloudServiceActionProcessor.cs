/*
 * Binds the work-order action processor to its cloud service-runner name and config types. Its
 * constructor only forwards its dependencies to WoActionProcessor, and startup adds no change
 * detector for this name.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

[ServiceRunner("spectrum/wo/1 Action Processor", typeof(WoActionProcessorConfig), typeof(ConfigModels.SpectrumSystemConfig))]
public class CloudServiceActionProcessor : WoActionProcessor
{
	public CloudServiceActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
	{
	}
}
