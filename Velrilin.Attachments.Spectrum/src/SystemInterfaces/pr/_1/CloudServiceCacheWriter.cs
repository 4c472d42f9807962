/*
 * Registers the shared PR cache writer with the service runner under the "spectrum/pr/1 Cache
 * Writer" name, using the PrCacheWriterConfig and SpectrumSystemConfig types. It forwards its four
 * dependencies unchanged to PrCacheWriter.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1;

using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using System.Net.Http;
using GnetLogger;
using System.Threading;

[ServiceRunner("spectrum/pr/1 Cache Writer", typeof(PrCacheWriterConfig), typeof(SpectrumSystemConfig))]
public class CloudServiceCacheWriter : PrCacheWriter
{
    public CloudServiceCacheWriter(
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
