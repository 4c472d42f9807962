/*
 * Binds the work-order cache writer to its cloud service-runner name. Its constructor forwards
 * everything to WoCacheWriter, which takes the cancellation token last, unlike the action
 * processor.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

[ServiceRunner("spectrum/wo/1 Cache Writer", typeof(WoCacheWriterConfig), typeof(ConfigModels.SpectrumSystemConfig))]
public class CloudServiceCacheWriter : WoCacheWriter
{
	public CloudServiceCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
	{
	}
}
