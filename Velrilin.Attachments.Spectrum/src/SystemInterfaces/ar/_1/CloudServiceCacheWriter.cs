/*
 * Registers the accounts-receivable cache writer as a service runner named "spectrum/ar/1 Cache
 * Writer", tied to the writer config and the Spectrum system config. All behaviour comes from
 * ArCacheWriter through a public constructor that passes its arguments on.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Data.SQLite;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    [ServiceRunner("spectrum/ar/1 Cache Writer", typeof(ArCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class CloudServiceCacheWriter : ArCacheWriter
    {
        public CloudServiceCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext: jobContext, httpClientFactory: httpClientFactory, logger: logger, cancellationToken: cancellationToken) { }
    }
}
