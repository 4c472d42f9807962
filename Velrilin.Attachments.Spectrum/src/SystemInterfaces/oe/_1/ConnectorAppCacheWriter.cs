/*
 * Exposes the same order-entry cache writer under a second runner name ending in " - Connector
 * App". It forwards its arguments unchanged to OeCacheWriter, so its behaviour matches
 * CloudServiceCacheWriter.
 */
using System.Net.Http;
using System.Collections.Concurrent;
using System.Threading;
using GnetLogger;
using Autofac;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using ChangeAndDeletionTooling;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.oe._1
{
    /// <summary>
    /// Only the runner name differs from the cloud variant; both config types are the same.
    /// </summary>
    [ServiceRunner("spectrum/oe/1 Cache Writer - Connector App", typeof(OeCacheWriterConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppCacheWriter : OeCacheWriter
    {
        public ConnectorAppCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
