/*
 * Runs registered data readers and pushes what they return to a remote cache over HTTP. Subclasses
 * call RegisterDataCacheHandler to queue handler types with their per-object configs. RunAsync
 * walks that queue, skipping entries whose config is not marked for upload or whose handler type
 * is missing or not an IDataReader. It resolves each remaining handler in a child Autofac scope
 * that holds the configs, reads its data and passes it to UpsertToDataCache, which PUTs the items
 * in batches of 100. A failure in one entry is logged and the loop moves on to the next.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.Partners;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Formatting = Newtonsoft.Json.Formatting;
using Newtonsoft.Json;

namespace PriviNia.Core.SystemInterface
{  
    [Obsolete("Use CacheWriterServiceV2 instead")]
    public abstract class CacheWriterService<TConfig, TSystemConfig> : ServiceRunner<TConfig, TSystemConfig>
       where TConfig : CacheWriterConfig
       where TSystemConfig : SystemConfigBase
    {
        private const string ApplicationKey = "X-Application-Key";
        /// <summary>
        /// Entries are only ever appended, and RunAsync handles them in registration order;
        /// registering the same type twice makes it run twice.
        /// </summary>
        private List<CacheHandlerInfo> ReaderObjects { get; } = new List<CacheHandlerInfo>();
        private HttpClient SystemInterfaceClient;

        public CacheWriterService(IServiceJobContext jobContext, CancellationToken cancellationToken, ILogger logger) : base(jobContext, cancellationToken, logger)
        {

        }

        public CacheWriterService(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
        }

        #region Protected Methods        

        protected void RegisterDataCacheHandler<T>(CacheWriterObjectConfig config) 
            where T : IDataReader, ISystemInterfaceDataObjectPointerProvider
        {
            ReaderObjects.Add(new CacheHandlerInfo(typeof(T), config));
        }
        #endregion

        public override async Task RunAsync()
        {
            var container = JobContext.GetLifetimeScope();

            var appNetworkClient = container.Resolve<IHttpClientFactory>().CreateClient("AppNetwork");

            foreach (var reader in ReaderObjects)
            {
                var config = reader.Config;

              
                // A null config, or an UploadObject that is false or null, skips the entry without
                // any log message.
                if (config?.UploadObject == true)
                {
                    if (reader.HandlerType == null)
                    {
                        Log.Warn($"Config registered for cache writer {reader.DataObjectPointer} has no handler type associated to it.");
                        continue;
                    }

                    if (!typeof(IDataReader).IsAssignableFrom(reader.HandlerType))
                    {
                        Log.Warn($"Handler type registered for cache writer {reader.DataObjectPointer} does not implement IDataReader.");
                        continue;
                    }

                    // This check only logs a warning; the entry is not skipped and its handler
                    // still runs below.
                    if (reader.DataObjectPointer == null &&
                        !typeof(ISystemInterfaceDataObjectPointerProvider).IsAssignableFrom(reader.HandlerType))
                    {
                        Log.Warn($"No system interface data object pointer was provided and the handler type provided does not implement {nameof(ISystemInterfaceDataObjectPointerProvider)}.");
                    }
                    

                    try
                    {
                        // The child scope registers the handler type and the config instances so
                        // the handler's constructor can receive them; disposing the scope also
                        // disposes whatever was resolved from it.
                        using (var scope = container.BeginLifetimeScope(c =>
                        {
                            c.RegisterType(reader.HandlerType).AsSelf();
                            // The per-object config is exposed both as its concrete type and as
                            // the CacheWriterObjectConfig base, and the service config likewise on
                            // the next line.
                            c.RegisterInstance(config).AsSelf().As<CacheWriterObjectConfig>();
                            c.RegisterInstance(Config).AsSelf().As<CacheWriterConfig>();
                            // With no SystemConfig, a handler that needs TSystemConfig cannot be
                            // resolved, and that error is caught below.
                            if (SystemConfig != null)
                            {
                                c.RegisterInstance<TSystemConfig>(SystemConfig).AsSelf();
                            }
                        }))
                        {
                            var handler = (IDataReader)scope.Resolve(reader.HandlerType);
                            var data = await handler.GetDataAsync(CancellationToken);

                            // A pointer given at registration takes precedence; the handler is
                            // asked for one only when it is null.
                            var dataObjectPointer = reader.DataObjectPointer ?? 
                                                    await ((ISystemInterfaceDataObjectPointerProvider) handler).ProvideDataObjectPointerAsync(CancellationToken);

                            await UpsertToDataCache(appNetworkClient, dataObjectPointer, data);
                        }
                    }
                    catch (Exception e)
                    {
                        // This catches resolution, read, pointer and upload errors, including
                        // cancellation and non-success HTTP statuses, so later entries still run.
                        Log.Error($"An error occurred while executing {reader.HandlerType.Name}.", e);
                    }
                }
            }
        }


        protected async Task UpsertToDataCache(HttpClient client, SystemInterfaceDataObjectPointer dataObjectPointer, IEnumerable<object> dataToPush)
        {
            string dataObject = dataObjectPointer.DataObjectCode;

            Log.Info(string.Format(LogMessages.PushingDataObjectsToCacheWriter, dataObject));

            // Example: UrlPart "acme", partner "P", interface "SI", version 2 and code "Orders"
            // give "appnetwork/subscribers/acme/P/SI/2/data/Orders/cache/sync", relative to the
            // client's base address.
            string endpointUrl = "appnetwork/subscribers/" + OrganizationContext.GetOrganization().UrlPart + "/" +
                                     dataObjectPointer.PartnerSystemCode + "/" +
                                    dataObjectPointer.SystemInterfaceCode +
                                    $"/{dataObjectPointer.SystemInterfaceVersion}" + "/data/" + dataObject + "/cache/sync";

            var processed = 0;
            var lastLogCount = 0;

            var uploadThreshold = 100;
            var buffer = new List<object>();

            //  async function 
            async Task PostBufferToCache()
            {
                var jsonObject = Newtonsoft.Json.Linq.JArray.FromObject(buffer);


                var response = await client.PutAsJsonAsync(endpointUrl, jsonObject);
                // A non-success status throws here, which ends the upload for this data object;
                // items already sent stay counted, and this batch is not counted.
                response.EnsureSuccessStatusCode();
                var resString = await response.Content.ReadAsStringAsync();

                // The response is read as a JSON array of per-item results; a body that does not
                // parse is only logged, and the batch still counts as processed.
                try
                {
                    foreach (var item in Newtonsoft.Json.Linq.JArray.Parse(resString))
                    {
                        if (item?["status"].ToString() == "Failed")
                        {
                            Log.Error($"Failed to write object to cache: {item["error"]}");
                        }
                    }
                }
                catch (JsonReaderException e)
                {
                    Log.Error(e.Message);
                }

                processed += buffer.Count;

                // Progress is logged about every 10,000 items: with batches of 100, processed
                // reaches 10000 after 100 batches, 10000 - 10000 >= 0 logs and sets lastLogCount,
                // and the next log comes at 20000.
                if (processed - 10000 >= lastLogCount)
                {
                    Log.Info(string.Format(LogMessages.SuccessfullyPushedDataObjectsToCacheWritter, processed, dataObject));
                    lastLogCount = processed;
                }
            }
            

            

            foreach (var data in dataToPush)
            {
                buffer.Add(data);

                if (buffer.Count == uploadThreshold)
                {
                    await PostBufferToCache();
                    // Clearing after each post reuses the list, so every batch holds exactly 100
                    // items except the last.
                    buffer.Clear();
                }
            }

            // upload any remaining objects in the buffer
            if (buffer.Any())
                await PostBufferToCache();

            // The total is always logged, even below 10,000; for empty input it reports 0 and no
            // request is sent.
            Log.Info(string.Format(LogMessages.SuccessfullyPushedDataObjectsToCacheWritter,processed, dataObject));
        }
    }

}
