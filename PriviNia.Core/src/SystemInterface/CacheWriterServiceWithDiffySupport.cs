/*
 * Runs the registered data readers one after another and pushes their records to an AppNetwork
 * data cache sync endpoint over HTTP. Subclasses call RegisterDataReader before RunAsync runs. For
 * each registration with uploading enabled, RunAsync builds a child Autofac scope, resolves the
 * reader and reads its data. With change detection, created and updated records are sent in
 * batches of 100, then the inferred deletions. Only records the server accepts are marked as
 * accepted, and the detector commits afterwards. Without change detection, every record is sent as
 * an upsert in batches of 100, and failures are only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ChangeAndDeletionTooling;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Partners;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

// ReSharper disable once CheckNamespace

namespace PriviNia.Core.SystemInterface
{
    /// <summary>
    /// An IDataCacheWriterService with support for using the system-wide Diffy change detection system.
    /// Override this class to create your own CacheWriterService and give it logic to register the
    /// available DataReaders via the RegisterDataReader method.
    /// </summary>
    public abstract class CacheWriterServiceWithDiffySupport<TConfig, TSystemConfig>
        : ServiceRunner<TConfig, TSystemConfig> where TConfig : ConfigBase where TSystemConfig : SystemConfigBase
    {
        /// <summary>
        /// The number of objects that will be sent to the cache per trip to AppNetwork.
        /// </summary>
        public const int AppNetworkBatchSize = 100;

        /// <summary>
        /// Filled by RegisterDataReader and walked in insertion order by RunAsync; there is no
        /// duplicate check, so registering the same path twice makes it run twice.
        /// </summary>
        private List<CacheDataReaderInfo> ReaderObjects { get; } = new List<CacheDataReaderInfo>();

        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        private IHttpClientFactory _httpClientFactory;

        /// <summary>
        /// Constructor that is used by Autofac to provide dependency injection resolution.
        /// </summary>
        protected CacheWriterServiceWithDiffySupport(
            IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken
        )
            : base(jobContext, cancellationToken, logger)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider ?? throw new ArgumentNullException(nameof(dataObjectChangeDetectorProvider));
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
        }

        /// <summary>
        /// Register a Partner IDataReader instance for use with the orchestrated Cache Writer, using the Diffy change detection logic.
        /// </summary>
        protected internal void RegisterDataReader<T>(string fullyQualifiedDataObjectPath, CacheWriterObjectConfig config, Func<ILifetimeScope, T> instanceResolver = null) where T : IDataReader
        {
            RegisterDataReader(fullyQualifiedDataObjectPath, config, true, instanceResolver);
        }

        /// <summary>
        /// Register a Partner IDataReader instance for use with the orchestrated Cache Writer.
        /// If useDiffyLogic is set to true, only the changes detected by the Diffy change detection system are sent to the cache.
        /// </summary>
        protected internal void RegisterDataReader<T>(string fullyQualifiedDataObjectPath, CacheWriterObjectConfig config, bool useDiffyLogic, Func<ILifetimeScope, T> instanceResolver = null) where T : IDataReader
        {
            // The default resolver pulls T from the per-run child scope. The ContainerBuilding
            // callback below registers T as itself in that scope, so T needs no registration in
            // the parent container.
            instanceResolver = instanceResolver ?? delegate (ILifetimeScope autofac) { return autofac.Resolve<T>(); };

            ReaderObjects.Add(new CacheDataReaderInfo(autofac => instanceResolver(autofac), new DataObjectPath(fullyQualifiedDataObjectPath), config,
                builder =>
                {
                    builder.RegisterType<T>().AsSelf();
                }, useDiffyLogic, false
            ));
        }

        /// <summary>
        /// Creates an implementation of a Cache Writer service using the dependent DataCache Reader objects.
        /// </summary>
        public sealed override async Task RunAsync()
        {
            var container = JobContext.GetLifetimeScope();
            // The endpoint paths built later are relative, so this named client must carry a base
            // address for PutAsync to resolve them.
            var appNetworkClient = _httpClientFactory.CreateClient("AppNetwork");

            foreach (var readerInfo in ReaderObjects)
            {
                var config = readerInfo.Config;

                // A null config or an UploadObject that is not true skips the reader without
                // logging.
                if (config?.UploadObject == true)
                {
                    if (readerInfo.InstanceResolver == null)
                    {
                        Log.Warn($"Config registered for cache writer {readerInfo.DataObjectPointer} has no resolver associated to it.");
                        continue;
                    }

                    var pointer = readerInfo.DataObjectPointer;

                    try
                    {
                        // Each reader gets its own child scope with its config and, when present,
                        // the system config registered as instances, so the reader's constructor
                        // can take them; disposing the scope ends that reader's run.
                        using (var scope = container.BeginLifetimeScope(c =>
                        {
                            c.RegisterInstance(config).As<CacheWriterObjectConfig>();

                            if (SystemConfig != null)
                            {
                                c.RegisterInstance(SystemConfig);
                            }

                            readerInfo.ContainerBuilding(c);
                        }))
                        {
                            var instance = (IDataReader)readerInfo.InstanceResolver(scope);

                            Log.Info(string.Format(LogMessages.PushingDataObjectsToCacheWriter, pointer));

                            if (readerInfo.UseDiffyLogic)
                            {
                                // The detector is keyed by the pointer's string form and disposed
                                // when this reader's change-detected run ends, whether it commits
                                // or throws.
                                using (var changeDetector = _dataObjectChangeDetectorProvider.ProvideChangeDetector(pointer.ToString()))
                                {
                                    // These counters are captured and updated by the local
                                    // WriteObjectsToCache function below; they only grow on
                                    // responses with status 200 OK.
                                    var successfullyUpserted = 0;
                                    var successfullyDeleted = 0;
                                    var failedRecords = 0;
                                    var readerObjects = await instance.GetDataAsync(CancellationToken);

                                    var newRecords = 0;
                                    var updatedRecords = 0;
                                    var unchangedRecords = 0;
                                    var deletedRecords = 0;

                                    // Only Created and Updated results go into the buffer;
                                    // Unchanged results are counted, and any other type falls
                                    // through the switch without being buffered or counted.
                                    var changeDetectionResults = changeDetector.DetectChanges(readerObjects);
                                    var buffer = new List<ChangeDetectionResult>();

                                    foreach (var changeDetectionResult in changeDetectionResults)
                                    {
                                        switch (changeDetectionResult.Type)
                                        {
                                            case ChangeDetectionResultType.Created:
                                                newRecords++;
                                                buffer.Add(changeDetectionResult);
                                                break;

                                            case ChangeDetectionResultType.Updated:
                                                updatedRecords++;
                                                buffer.Add(changeDetectionResult);
                                                break;

                                            case ChangeDetectionResultType.Unchanged:
                                                unchangedRecords++;
                                                // We don't send these up.
                                                break;
                                        }

                                        // Flushes at exactly 100 buffered changes; for example 250
                                        // changes give two flushes of 100 inside the loop and one
                                        // of 50 afterwards.
                                        if (buffer.Count == AppNetworkBatchSize)
                                        {
                                            // This buffer is ready to flush.
                                            await WriteObjectsToCache(buffer);
                                            // Clearing must wait for the await.
                                            // ConvertToSyncOperations returns a lazy sequence over
                                            // this same list, and the response is matched to it by
                                            // position, so clearing earlier would send and match
                                            // an empty batch.
                                            buffer.Clear();
                                        }
                                    }

                                    // At this point, the buffer may contain objects that haven't been pushed yet. Flush them now.
                                    if (buffer.Any())
                                    {
                                        await WriteObjectsToCache(buffer);
                                    }

                                    // Next, we write the deleted objects.
                                    foreach (var deletedBatch in changeDetector.InferDeletedObjectsFromChangeDetectedObjects().Batch(AppNetworkBatchSize))
                                    {
                                        // deletedRecords counts inferred deletions, not deletions
                                        // the server confirmed.
                                        var deleted = deletedBatch.ToArray();
                                        deletedRecords += deleted.Length;

                                        if (deleted.Any())
                                        {
                                            await WriteObjectsToCache(deleted);
                                        }
                                    }
                                    
                                    // Reached only after every batch, deletions included, has been
                                    // sent. An exception anywhere above skips the commit and lands
                                    // in the catch block at the bottom.
                                    await changeDetector.CommitAsync();

                                    Log.Info($"Change detection system determined that there were {newRecords} new records, {updatedRecords} updated records, " +
                                             $"{unchangedRecords} unchanged records, and {deletedRecords} deleted records for object of type <{pointer}>.");
                                    Log.Info($"Finished writing <{pointer}> objects to the data cache. {successfullyUpserted} records successfully upserted, " +
                                             $"{successfullyDeleted} record successfully deleted, and {failedRecords} failed to upsert.");

                                    // Define an async method that writes the provided objects to the DataCache.
                                    async Task WriteObjectsToCache(IList<ChangeDetectionResult> objects)
                                    {
                                        // Transform the changes into a syncable form that AppNetwork can understand.
                                        var dataToPush = ConvertToSyncOperations(objects, readerInfo);

                                        // The lazy sync operations are enumerated while the
                                        // request body is streamed.
                                        var resp = await UpsertToDataCache(appNetworkClient, pointer, dataToPush);

                                        // Only 200 OK is parsed per record. Any other status,
                                        // including other 2xx codes, counts the whole batch as
                                        // failed and marks none of it accepted.
                                        if (resp.StatusCode == HttpStatusCode.OK)
                                        {
                                            // Created, Updated and Deleted results each map to one
                                            // operation, so the n-th response entry belongs to the
                                            // n-th object in this batch.
                                            var (successfulRecords, failedBatchRecords) = await GetSuccessAndFailuredRecords(pointer, resp, objects);
                                            // Increment this counter.
                                            successfullyUpserted += successfulRecords.Count(c => c.Type != ChangeDetectionResultType.Deleted);
                                            successfullyDeleted += successfulRecords.Count(c => c.Type == ChangeDetectionResultType.Deleted);
                                            failedRecords += failedBatchRecords.Count;

                                            // Now, mark these changed as pushed. This method is resilient against being passed records
                                            // that were unchanged.
                                            await changeDetector.MarkChangeDetectedResultAsAcceptedAsync(successfulRecords);
                                        }
                                        else
                                        {
                                            var content = resp.Content != null ? await resp.Content.ReadAsStringAsync() : "(no content returned)";
                                            Log.Critical($"A critical error was encountered when writing objects to AppNetwork. Status code: {resp.StatusCode}, content: {content}");
                                            // Every object in the batch counts as failed, and none
                                            // is passed to
                                            // MarkChangeDetectedResultAsAcceptedAsync.
                                            failedRecords += objects.Count;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Every record is wrapped as an upsert; the sequence stays lazy
                                // and is enumerated batch by batch inside the upload method.
                                var dataToPush = (await instance.GetDataAsync(CancellationToken))
                                    .Select(d => new SyncOperation("upsert", d));

                                await UpsertToDataCacheWithoutDiffySupport(appNetworkClient, pointer, dataToPush);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Catches per reader, including cancellation and HTTP exceptions, so a
                        // failing reader is logged and the loop moves on to the next registration.
                        Log.Error($"An error occurred while executing a data reader for data object {pointer}.", e);
                    }
                }
            }
        }

        /// <summary>
        /// Splits a sync response into accepted and failed change results. The body must be a JSON
        /// array with one entry per sent operation, in the same order.
        /// </summary>
        private async Task<(IList<ChangeDetectionResult> successfulRecords, IList<ChangeDetectionResult> failedRecords)> GetSuccessAndFailuredRecords(
            DataObjectPath pointer, 
            HttpResponseMessage response, 
            IList<ChangeDetectionResult> changeDetectionResults)
        {
            var successfulRecords = new List<ChangeDetectionResult>();
            var failedRecords = new List<ChangeDetectionResult>();

            var results = JArray.Parse(await response.Content.ReadAsStringAsync());

            foreach (var result in results)
            {
                // IndexOf finds this entry's position in the array. ElementAt throws if the
                // response holds more entries than were sent.
                var idx = results.IndexOf(result);
                var detectionResult = changeDetectionResults.ElementAt(idx);
                // The comparison ignores case, and any status other than Failed counts as success.
                if (!result["status"].ToString().Equals("Failed", StringComparison.OrdinalIgnoreCase))
                {
                    successfulRecords.Add(detectionResult);
                    continue;
                }
                
                // A failed delete is treated as success so it is marked accepted and no longer
                // reported as a pending deletion.
                if (detectionResult.Type == ChangeDetectionResultType.Deleted)
                {
                    Log.Info(
                        $"Record {pointer}/{detectionResult.UniqueValue} is marked as to be deleted, but was not found in our " +
                        "data cache - this item will be removed from the diffy cache's list of deleted items. No action needs to be taken.");

                    successfulRecords.Add(detectionResult);

                    continue;
                }

                Log.Error($"Failed to write object to cache: {result["error"]}");
                failedRecords.Add(detectionResult);
            }

            return (successfulRecords, failedRecords);
        }

        /// <summary>
        /// Returns a lazy sequence, so the source list must not change until it has been
        /// enumerated.
        /// </summary>
        private IEnumerable<SyncOperation> ConvertToSyncOperations(IEnumerable<ChangeDetectionResult> changeDetectionResults,
            CacheDataReaderInfo dataReaderInfo)
        {
            SyncOperation ConvertToSyncOperation(ChangeDetectionResult result)
            {
                switch (result.Type)
                {
                    case ChangeDetectionResultType.Created:
                    case ChangeDetectionResultType.Updated:
                        return new SyncOperation("upsert", result.Object);
                    case ChangeDetectionResultType.Deleted:
                        // Deletes carry only the unique value as key; the null data is left out of
                        // the JSON.
                        return new SyncOperation("delete", result.UniqueValue, null);
                    default:
                        // Unchanged and other types map to null and are filtered out below.
                        return null;
                }
            }

            return changeDetectionResults.Select(ConvertToSyncOperation).Where(s => s != null);
        }

        /// <summary>
        /// Serialized as an object with operation, key and data fields; a null key or null data is
        /// omitted from the JSON.
        /// </summary>
        private class SyncOperation
        {
            /// <summary>
            /// The type of operation. Either "upsert" or "delete."
            /// </summary>
            [JsonProperty("operation")]
            public string Operation { get; }

            /// <summary>
            /// The key within the DataCache. For upserts, this will be the ideal, and for deletes, this will be the identifier.
            /// </summary>
            [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
            public string Key { get; }

            /// <summary>
            /// Upsert only value - the object itself which will be added to the cache.
            /// </summary>
            [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
            public object Data { get; }

            /// <summary>
            /// Used for upserts, where the key is null and therefore not written.
            /// </summary>
            public SyncOperation(string operation, object data) : this(operation, null, data)
            {
            }

            public SyncOperation(string operation, string key, object data)
            {
                // A null operation throws ArgumentNullException before the whitespace check, which
                // rejects values such as "" or " ".
                Operation = operation ?? throw new ArgumentNullException(nameof(operation));

                if (string.IsNullOrWhiteSpace(operation))
                {
                    throw new ArgumentException("Value cannot be null or whitespace.", nameof(operation));
                }

                Key = key;
                Data = data;
            }
        }

        private async Task<HttpResponseMessage> UpsertToDataCache(HttpClient client, DataObjectPath dataObjectPointer, IEnumerable<SyncOperation> dataToPush)
        {
            var dataObject = dataObjectPointer.DataObjectCode;
            // Built from the current organization's URL part plus the pointer's partner system,
            // interface, version and data object codes; the same path is used by
            // UpsertToDataCacheWithoutDiffySupport.
            var endpointUrl =
                $"appnetwork/subscribers/{OrganizationContext.GetOrganization().UrlPart}/{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}" +
                $"/{dataObjectPointer.SystemInterfaceVersion}/data/{dataObject}/cache/sync";

            // PushStreamContent writes the body while the request is sent, so dataToPush is
            // enumerated here. Disposing the writers closes the stream, which ends the body.
            var json = new PushStreamContent((stream, content, context) =>
            {
                using (var sw = new StreamWriter(stream))
                using (var jw = new JsonTextWriter(sw))
                {
                    // Despite its name, first is false until an element has been written. A comma
                    // goes before every element but the first, so three operations give [a,b,c].
                    var first = false;
                    jw.WriteStartArray();
                    foreach (var data in dataToPush)
                    {
                        if (first) jw.WriteRaw(",");
                        else first = true;

                        // Each element is serialized on its own and written raw, so the
                        // SyncOperation attributes apply to it.
                        jw.WriteRaw(JsonConvert.SerializeObject(data));
                    }
                    jw.WriteEndArray();
                }
            }, "application/json");

            // The response is returned without a status check; the caller decides what a non-OK
            // status means.
            return await client.PutAsync(endpointUrl, json);
        }

        /// <summary>
        /// An implementation of UpsertToDataCache that doesn't support the system-wide Diffy ChangeDetection. Only use
        /// this method if your CacheWriter browses a non-standard data source, where every row refreshes in memory every
        /// time. In most cases, the built-in Diffy ChangeDetection is preferred.
        /// </summary>
        protected async Task UpsertToDataCacheWithoutDiffySupport(HttpClient client, DataObjectPath dataObjectPointer, IEnumerable<object> dataToPush)
        {
            var dataObject = dataObjectPointer.DataObjectCode;
            
            Log.Info(string.Format(LogMessages.PushingDataObjectsToCacheWriter, dataObject));

            // Same relative sync path as UpsertToDataCache.
            var endpointUrl =
                $"appnetwork/subscribers/{OrganizationContext.GetOrganization().UrlPart}/{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}" +
                $"/{dataObjectPointer.SystemInterfaceVersion}/data/{dataObject}/cache/sync";

            var processed = 0;
            var lastLogCount = 0;
            var uploadThreshold = AppNetworkBatchSize;
            var buffer = new List<object>();
            
            async Task UploadCurrentBufferAsync()
            {
                // The whole buffer is converted to a JSON array here, so clearing the list after
                // the await cannot affect the sent request.
                var jsonBuffer = JArray.FromObject(buffer);
                var resp = await client.PutAsJsonAsync(endpointUrl, jsonBuffer);
                // Throws on any non-2xx status, which stops the remaining batches; in RunAsync the
                // exception is caught and logged for that reader.
                resp.EnsureSuccessStatusCode();
                var responseBody = await resp.Content.ReadAsStringAsync();
                try
                {
                    // A body that is not a JSON array is logged and otherwise ignored; the batch
                    // still counts as processed.
                    var result = JArray.Parse(responseBody);
                    foreach (var jToken in result)
                    {
                        // Unlike the change-detected path, this comparison is case-sensitive, so
                        // only an exact Failed status is logged.
                        if (jToken?["status"].ToString() == "Failed")
                        {
                            Log.Error($"Failed to write object to cache: {jToken["error"]}");
                        }
                    }
                }
                catch (JsonReaderException jre)
                {
                    Log.Error(jre.Message);
                }

                // processed counts every object sent, including those the server reported as
                // failed.
                processed += buffer.Count;
                // Logs progress at most once per 10000 objects; with batches of 100 that is at
                // 10000, 20000 and so on.
                if (processed - 10000 >= lastLogCount)
                {
                    Log.Info(string.Format(LogMessages.SuccessfullyPushedDataObjectsToCacheWritter, processed, dataObject));
                    lastLogCount = processed;
                }
            }

            foreach (var obj in dataToPush)
            {
                // We send stuff directly up to AppNetwork a certain amount.
                buffer.Add(obj);

                // We do this so we don't have to load all of the data into memory.
                if (buffer.Count == uploadThreshold)
                {
                    // Buffer is ready to flush.
                    await UploadCurrentBufferAsync();
                    buffer.Clear();
                }
            }

            // At this point, the buffer may contain objects that haven't been pushed yet. Flush them now.
            if (buffer.Any())
            {
                await UploadCurrentBufferAsync();
            }

            // Always logs the final total, which is 0 when dataToPush is empty and no request was
            // made.
            Log.Info(string.Format(LogMessages.SuccessfullyPushedDataObjectsToCacheWritter, processed, dataObject));
        }
    }
}
