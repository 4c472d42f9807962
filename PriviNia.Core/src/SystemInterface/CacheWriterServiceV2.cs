/*
 * Runs a list of registered data reader handlers and pushes each one's output to a remote cache
 * sync endpoint. Subclasses call RegisterDataCacheHandler before RunAsync. RunAsync walks the list
 * in registration order and skips entries whose config does not enable upload or whose type is
 * missing or not an IDataReader. For each remaining entry it builds the handler in a child Autofac
 * scope with the configs injected, reads its data and works out the object pointer.
 * UpsertToDataCache then sends the data as PUT batches of 50 and logs any per-item failures the
 * response reports, while an exception in one handler is logged and the loop moves on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Partners;
using PriviNia.Core.Plugins.ServiceRunner;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.SystemInterface
{
    public abstract class CacheWriterServiceV2<TConfig, TSystemConfig> : ServiceRunner<TConfig, TSystemConfig>
        where TConfig : CacheWriterConfigV2
        where TSystemConfig : SystemConfigBase
    {
        private const string ApplicationKey = "X-Application-Key";
        /// <summary>
        /// Filled by RegisterDataCacheHandler and read by RunAsync in insertion order; duplicates
        /// are not filtered, so a type registered twice runs twice.
        /// </summary>
        private List<CacheHandlerInfo> ReaderObjects { get; } = new List<CacheHandlerInfo>();
        private System.Net.Http.HttpClient SystemInterfaceClient;

        public CacheWriterServiceV2(IServiceJobContext jobContext, CancellationToken cancellationToken, GnetLogger.ILogger logger) : base(jobContext, cancellationToken, logger)
        {
        }

        public CacheWriterServiceV2(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
        }

        protected void RegisterDataCacheHandler<T>(CacheWriterObjectConfig config) where T : IDataReader, ISystemInterfaceDataObjectPointerProvider
        {
            ReaderObjects.Add(new CacheHandlerInfo(typeof(T), config));
        }

        public override async Task RunAsync()
        {
            var container = JobContext.GetLifetimeScope();

            // One named client is created and shared by every handler; the cache endpoint paths
            // built later are relative, so this client needs a base address.
            var appNetworkClient = container.Resolve<IHttpClientFactory>().CreateClient("AppNetwork");

            foreach (var reader in ReaderObjects)
            {
                // Determine if we need to process this cache writer
                var config = reader.Config;
                // The comparison with true treats a null config and a null UploadObject the same
                // as false, so both skip the entry.
                if (config?.UploadObject != true)
                {
                    continue;
                }

                if (reader.HandlerType == null)
                {
                    Log.Warn($"Config registered for cache writer {reader.DataObjectPointer} has no handler type associated to it.");
                    continue;
                }

                // Validate the handler implements the IDataReader
                if (!typeof(IDataReader).IsAssignableFrom(reader.HandlerType))
                {
                    Log.Warn($"Handler type registered for cache writer {reader.DataObjectPointer} does not implement IDataReader.");
                    continue;
                }

                // Validate the davatca object pointer is provided, 
                // or the reader implements ISystemInterfaceDataObjectPointerProvider
                if (reader.DataObjectPointer == null && !typeof(ISystemInterfaceDataObjectPointerProvider).IsAssignableFrom(reader.HandlerType))
                {
                    // This only warns and does not skip: the cast to the pointer provider below
                    // then throws, and the catch block logs the error for this handler.
                    Log.Warn($"No system interface data object pointer was provided and the handler type provided does not implement {nameof(ISystemInterfaceDataObjectPointerProvider)}.");
                }

                try
                {
                    // Create a child scope to run the handler in
                    using (var scope = container.BeginLifetimeScope(
                        c =>
                        {
                            // Registering the handler in a child scope lets Autofac build it with
                            // the per-object config, the service config and the system config
                            // injected, and disposing the scope after the upload releases what
                            // that scope created.
                            c.RegisterType(reader.HandlerType)
                                .AsSelf();
                            c.RegisterInstance(config)
                                .AsSelf()
                                .As<CacheWriterObjectConfig>();
                            c.RegisterInstance(Config)
                                .AsSelf()
                                .As<CacheWriterConfigV2>();

                            // Register the system config type in the container for injecting in the executor
                            if (SystemConfig != null)
                            {
                                // When no system config exists it is not registered, so a handler
                                // that needs it fails to resolve and is logged by the catch block.
                                c.RegisterInstance(SystemConfig)
                                    .AsSelf();
                            }
                        }))
                    {
                        // Build the instance of the handler
                        var handler = (IDataReader)scope.Resolve(reader.HandlerType);
                        var data = await handler.GetDataAsync(CancellationToken);

                        // An explicitly registered pointer takes priority; the handler is asked
                        // for one only when none was given.
                        var pointer = reader.DataObjectPointer ?? await ((ISystemInterfaceDataObjectPointerProvider)handler).ProvideDataObjectPointerAsync(CancellationToken);

                        await UpsertToDataCache(appNetworkClient, pointer, data);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error($"An error occurred while executing {reader.HandlerType.Name}.", ex);
                    // Swallow error here, as one cache writer should not stop the execution of others
                }
            }
        }

        protected async Task UpsertToDataCache(System.Net.Http.HttpClient client, SystemInterfaceDataObjectPointer dataObjectPointer, IEnumerable<object> dataToPush)
        {
            var dataObject = dataObjectPointer.DataObjectCode;
            Log.Info(string.Format(LogMessages.PushingDataObjectsToCacheWriter, dataObject));

            // With organization part "org1", partner "P", interface "I", version "2" and object
            // "D" this gives "appnetwork/subscribers/org1/P/I/2/data/D/cache/sync"; with a null
            // version the path contains "I//data".
            var endpointUrl = $"appnetwork/subscribers/{OrganizationContext.GetOrganization().UrlPart}/{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}{$"/{dataObjectPointer.SystemInterfaceVersion}"}/data/{dataObject}/cache/sync";

            var buffer = new List<object>();
            var processed = 0;
            var lastLogCount = 0;
            const int uploadThreshold = 50;

            // Captures buffer and the counters; the caller clears the buffer only after this
            // returns, so the count is added first.
            async Task UploadBufferedData()
            {
                var serializedBuffer = JArray.FromObject(buffer);
                var response = await client.PutAsJsonAsync(endpointUrl, serializedBuffer);
                // A non-success status throws here, which stops the rest of this handler's upload
                // and reaches the catch in RunAsync.
                response.EnsureSuccessStatusCode();

                var responseString = await response.Content.ReadAsStringAsync();
                try
                {
                    // The response is read as a JSON array of result objects, and each one whose
                    // status is "Failed" is logged with its keys and error.
                    foreach (var failedToken in JArray.Parse(responseString).Where(x => x?["status"].ToString() == "Failed"))
                    {
                        Log.Error($"Failed to write object ({failedToken.SelectToken("keys")?.ToString(Formatting.None) ?? "null"}) to cache: {failedToken["error"]}");
                    }
                }
                catch (JsonReaderException ex)
                {
                    Log.Error(ex.Message);
                    // Swallow, as the response from the cache writer may not always be JSON.
                }

                processed += buffer.Count;
                // Progress is logged once at least 10000 more items have been sent since the last
                // log, so with full batches of 50 it fires at 10000, 20000 and so on.
                if (processed - 10000 >= lastLogCount)
                {
                    Log.Info(string.Format(LogMessages.SuccessfullyPushedDataObjectsToCacheWritter, processed, dataObject));
                    lastLogCount = processed;
                }
            }

            foreach (var javaScriptObject in dataToPush)
            {
                buffer.Add(javaScriptObject);

                // For 120 items this sends batches of 50 and 50, and the remaining 20 go in the
                // final upload below.
                if (buffer.Count == uploadThreshold)
                {
                    await UploadBufferedData();
                    buffer.Clear();
                }
            }

            // Empty input sends no request at all.
            if (buffer.Any())
            {
                await UploadBufferedData();
            }

            // The total is logged once more here, even if it never reached the progress threshold.
            Log.Info(string.Format(LogMessages.SuccessfullyPushedDataObjectsToCacheWritter, processed, dataObject));
        }
    }
}
