/*
 * Exposes the same job-cost action processor to the service runner under a second name, ending in
 * " - Connector App". It forwards its arguments unchanged to JcActionProcessor, so it registers
 * the same endpoints and reads the same enable flags as CloudServiceActionProcessor.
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

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1
{
    /// <summary>
    /// Only the runner name differs from the cloud variant; both config types are the same.
    /// </summary>
    [ServiceRunner("spectrum/jc/1 Action Processor - Connector App", typeof(JcActionProcessorConfig), typeof(SpectrumSystemConfig))]
    public class ConnectorAppActionProcessor : JcActionProcessor
    {
        public ConnectorAppActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
        }
    }
}
