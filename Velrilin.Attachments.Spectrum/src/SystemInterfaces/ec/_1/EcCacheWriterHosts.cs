/*
 * Registers two runners for the spectrum/ec/1 cache writer, one named for the cloud service and
 * one for the connector app. Both take the same job context, HTTP client factory, logger and
 * cancellation token and pass them unchanged to EcCacheWriter. They behave alike and differ only
 * in the name given to the ServiceRunner attribute.
 */
using Autofac;
using ChangeAndDeletionTooling;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Net.Http;
using System.Threading;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1
{
    [ServiceRunner(
        "spectrum/ec/1 Cache Writer",
        typeof(EcCacheWriterConfig),
        typeof(SpectrumSystemConfig)
    )]
    public class CloudServiceCacheWriter : EcCacheWriter
    {
        public CloudServiceCacheWriter(
            IServiceJobContext jobContext,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }

    /// <summary>
    /// Only the runner name differs from the class above.
    /// </summary>
    [ServiceRunner(
        "spectrum/ec/1 Cache Writer - Connector App",
        typeof(EcCacheWriterConfig),
        typeof(SpectrumSystemConfig)
    )]
    public class ConnectorAppCacheWriter : EcCacheWriter
    {
        public ConnectorAppCacheWriter(
            IServiceJobContext jobContext,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
        }
    }
}
