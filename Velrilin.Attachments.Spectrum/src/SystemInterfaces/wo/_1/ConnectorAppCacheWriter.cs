/*
 * Binds the work-order cache writer to its connector-app service-runner name, with the same config
 * types as the cloud variant. WoCacheWriter supplies all behaviour through the forwarding
 * constructor.
 */
using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

[ServiceRunner("spectrum/wo/1 Cache Writer - Connector App", typeof(WoCacheWriterConfig), typeof(ConfigModels.SpectrumSystemConfig))]
public class ConnectorAppCacheWriter : WoCacheWriter
{
	public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
	{
	}
}
