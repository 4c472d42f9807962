/*
 * Shared base for queued action handlers that work against a Sage 300 system. The constructor
 * rejects a null system configuration, logger or organization context and exposes each as a
 * property. Subclasses supply the action handling and can call the upsert helper to stream objects
 * as a JSON array in a PUT request to the cache-sync endpoint for the current organization and
 * partner system interface.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    public abstract class ActionHandlerBase : IQueuedActionHandler
    {
        /// <summary>
        /// Each concrete handler supplies the whole processing of one queued action; the base adds
        /// no behavior around it.
        /// </summary>
        public abstract Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);

        public Sage300SystemConfig SystemConfig { get; }

        public ILogger Logger { get; }

        public IOrganizationContext OrganizationContext { get; }

        protected ActionHandlerBase(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
        {
            this.SystemConfig = systemConfig ?? throw new ArgumentNullException(nameof(systemConfig));
            this.Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.OrganizationContext = organizationContext ?? throw new ArgumentNullException(nameof(organizationContext));
        }

        /// <summary>
        /// Builds the relative URL from the organization's URL part and the four parts of the
        /// data-object path. For example, org "org1", system "sage300", interface "ap", version "1"
        /// and object "invoices" give
        /// appnetwork/subscribers/org1/sage300/ap/1/data/invoices/cache/sync?origin=N, where N is
        /// the enum's integer value. Because the path is relative, the client needs a base address.
        /// </summary>
        protected async Task<HttpResponseMessage> UpsertToDataCache(HttpClient client, DataObjectPath dataObjectPointer, System.Collections.Generic.IEnumerable<object> dataToPush,
            OperationOrigin origin = OperationOrigin.PartnerApp)
        {
            var dataObject = dataObjectPointer.DataObjectCode;
            var orgUrlPart = this.OrganizationContext.GetOrganization().UrlPart;
            var orgSystemPath = $"appnetwork/subscribers/{orgUrlPart}/{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}" +
                                    $"/{dataObjectPointer.SystemInterfaceVersion}";
            var urlRelativePath = orgSystemPath + $"/data/{dataObject}/cache/sync?origin={(int) origin}";
            // The body is written while the request is being sent, so dataToPush is enumerated
            // during the PUT rather than buffered first.
            var content = new PushStreamContent((stream, content2, context) =>
            {
                // Disposing the writers closes the stream, which ends the pushed body.
                using (var writer = new StreamWriter(stream))
                {
                    using (var jsonWriter = new JsonTextWriter(writer))
                    {
                        // Each element is serialized on its own and written raw, so the comma is
                        // inserted by hand before every element after the first; an empty sequence
                        // gives "[]".
                        var hasElementWritten = false;
                        jsonWriter.WriteStartArray();
                        foreach (var jobToPush in dataToPush)
                        {
                            if (hasElementWritten)
                            {
                                jsonWriter.WriteRaw(",");
                            }
                            else
                            {
                                hasElementWritten = true;
                            }

                            jsonWriter.WriteRaw(JsonConvert.SerializeObject(jobToPush));
                        }

                        jsonWriter.WriteEndArray();
                    }
                }
            }, "application/json");
            return await client.PutAsync(urlRelativePath, content).ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
