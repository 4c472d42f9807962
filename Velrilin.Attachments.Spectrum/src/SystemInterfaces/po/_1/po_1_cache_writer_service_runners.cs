/*
 * Exposes the PoCacheWriter behaviour under two service runner names, one plain and one for the
 * connector app, each declaring PoCacheWriterConfig and SpectrumSystemConfig as its config types.
 * Neither subclass adds behaviour; each only passes its constructor arguments to the base.
 */
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1
{
  [ServiceRunner("spectrum/po/1 Cache Writer", typeof(PoCacheWriterConfig), typeof(ConfigModels.SpectrumSystemConfig))]
  public class CloudServiceCacheWriter : PoCacheWriter
  {
    public CloudServiceCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) :
      base(jobContext, httpClientFactory, logger, cancellationToken) { }
  }

  [ServiceRunner("spectrum/po/1 Cache Writer - Connector App", typeof(PoCacheWriterConfig), typeof(ConfigModels.SpectrumSystemConfig))]
  public class ConnectorAppCacheWriter : PoCacheWriter
  {
    public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) :
      base(jobContext, httpClientFactory, logger, cancellationToken) { }
  }
}
