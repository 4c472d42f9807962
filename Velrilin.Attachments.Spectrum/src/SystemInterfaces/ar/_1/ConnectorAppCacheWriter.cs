/*
 * Registers the same ArCacheWriter behaviour a second time, under a runner name ending in
 * "Connector App" and with the same two config types. The public constructor only forwards its
 * four arguments, so both runners share the key resolvers and upload switches.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using System.Threading;
using System.Net.Http;
using PriviNia.Core.ApiClient;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Autofac;
using Newtonsoft.Json.Linq;
using System.Data.SQLite;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    [ServiceRunner("spectrum/ar/1 Cache Writer - Connector App", typeof(ArCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : ArCacheWriter
    {
        public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken)
            : base(jobContext: jobContext, httpClientFactory: httpClientFactory, logger: logger, cancellationToken: cancellationToken) { }
    }
}
