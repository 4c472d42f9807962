/*
 * Pushes data produced by registered readers to a remote data cache over HTTP, one reader at a
 * time. Subclasses register readers through RegisterDataReader, which stores a resolver, a path, a
 * config and a container-registration callback in ReaderObjects. RunAsync later walks that list,
 * builds a child Autofac scope for each reader and resolves the reader from it. With change
 * detection on, the reader's data goes through a detector from GetChangeDetector. Only created,
 * updated and inferred deleted records are sent, in batches of AppNetworkBatchSize, and the
 * per-record reply decides which results are marked accepted before the detector is committed.
 * Without change detection, every record is sent as an upsert in batches of 100, and failures are
 * only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ChangeAndDeletionTooling;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.Partners;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    /// <summary>
    /// Base for jobs that upload data to the cache; subclasses supply readers through
    /// RegisterDataReader and a change detector through GetChangeDetector.
    /// </summary>
    public abstract class CacheWriterServiceWithDiffySupportV2<TConfig, TSystemConfig> : ServiceRunner<TConfig, TSystemConfig>
        where TConfig : ConfigBase
        where TSystemConfig : SystemConfigBase
    {
        /// <summary>
        /// Number of change-detection results sent per PUT on the change-detection path; the plain
        /// upsert path uses its own threshold of 100 instead.
        /// </summary>
        public const int AppNetworkBatchSize = 50;

        /// <summary>
        /// Source of the named "AppNetwork" client that RunAsync creates at the start of each run.
        /// </summary>
        private IHttpClientFactory _httpClientFactory;

        /// <summary>
        /// Called once per reader on the change-detection path, with the reader's path as a string;
        /// RunAsync disposes the returned detector when that reader finishes, even on failure.
        /// </summary>
        protected abstract IObjectChangeDetector GetChangeDetector(string dataObjectPointer);

        /// <summary>
        /// Filled by RegisterDataReader and read in insertion order by RunAsync; nothing here
        /// removes entries, so registering the same path twice processes it twice.
        /// </summary>
        public List<CacheDataReaderInfo> ReaderObjects { get; } = new List<CacheDataReaderInfo>();

        protected CacheWriterServiceWithDiffySupportV2(
            IServiceJobContext jobContext,
            IHttpClientFactory httpClientFactory,
            GnetLogger.ILogger logger,
            CancellationToken cancellationToken)
            : base(jobContext, cancellationToken, logger)
        {
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
        }

        /// <summary>
        /// Shortest overload: it turns change detection on by passing true to the bool overload,
        /// which also leaves deletes enabled.
        /// </summary>
        protected internal void RegisterDataReader<T>(string fullyQualifiedDataObjectPath, CacheWriterObjectConfig config,
            Func<ILifetimeScope, T> instanceResolver = null)
            where T : global::PriviNia.Core.Partners.IDataReader
        {
            RegisterDataReader(fullyQualifiedDataObjectPath, config, true, instanceResolver);
        }

        /// <summary>
        /// Wraps the flag in DataReaderSettings with DisableDeletes fixed to false, so deletes can
        /// only be disabled through the settings overload.
        /// </summary>
        protected internal void RegisterDataReader<T>(
            string fullyQualifiedDataObjectPath, CacheWriterObjectConfig config,
            bool useDiffyLogic, Func<ILifetimeScope, T> instanceResolver = null)
            where T : global::PriviNia.Core.Partners.IDataReader
        {
            var settings = new DataReaderSettings {UseDiffyCache = useDiffyLogic, DisableDeletes = false};
            RegisterDataReader(fullyQualifiedDataObjectPath, config, settings, instanceResolver);
        }

        protected internal void RegisterDataReader<T>(
            string fullyQualifiedDataObjectPath, CacheWriterObjectConfig config,
            DataReaderSettings dataReaderSettings,
            Func<ILifetimeScope, T> instanceResolver = null)
            where T : global::PriviNia.Core.Partners.IDataReader
        {
            // Without a custom resolver, T is resolved from the scope; this works because the
            // registration callback added below registers T as itself in that same per-reader
            // scope.
            instanceResolver ??= autofac => autofac.Resolve<T>();

            // The resolver is wrapped so it returns the reader through the non-generic delegate
            // stored in CacheDataReaderInfo; the callback c => c.RegisterType<T>().AsSelf() is not
            // run here but later, inside BeginLifetimeScope in RunAsync.
            ReaderObjects.Add(new CacheDataReaderInfo(
                autofac => instanceResolver(autofac),
                new DataObjectPath(fullyQualifiedDataObjectPath),
                config,
                c => c.RegisterType<T>().AsSelf(),
                dataReaderSettings.UseDiffyCache,
                dataReaderSettings.DisableDeletes
            ));
        }

        public override async Task RunAsync()
        {
            var container = JobContext.GetLifetimeScope();
            // A single client is created per run and shared by every reader and every batch below.
            var appNetworkClient = _httpClientFactory.CreateClient("AppNetwork");

            foreach (var readerInfo in ReaderObjects)
            {
                var config = readerInfo.Config;

                // A null config or UploadObject set to false skips the reader silently; only a
                // missing resolver is logged.
                if (config?.UploadObject ?? false)
                {
                    if (readerInfo.InstanceResolver == null)
                    {
                        Log.Warn($"Config registered for cache writer {readerInfo.DataObjectPointer} has no resolver associated to it.");
                        continue;
                    }

                    var pointer = readerInfo.DataObjectPointer;
                    try
                    {
                        // Each reader gets its own child scope holding its config (as its own type
                        // and as CacheWriterObjectConfig), the system config when present, and the
                        // reader type, so readers do not share these registrations; disposing the
                        // scope releases them.
                        using var scope = container.BeginLifetimeScope(c =>
                        {
                            c.RegisterInstance(config).AsSelf().As<CacheWriterObjectConfig>();
                            if (SystemConfig != null)
                                c.RegisterInstance(SystemConfig).AsSelf();
                            readerInfo.ContainerBuilding.Invoke(c);
                        });

                        var instance = (global::PriviNia.Core.Partners.IDataReader)readerInfo.InstanceResolver.Invoke(scope);

                        Log.Info(string.Format(LogMessages.PushingDataObjectsToCacheWriter, pointer));


                        // Change-detection path; it ends with continue, so the plain upsert path
                        // below never runs for the same reader.
                        if (readerInfo.UseDiffyLogic)
                        {
                            var changeDetector = GetChangeDetector(pointer.ToString());

                            try
                            {
                                // These counters are captured by the local functions below and
                                // accumulate across every batch, delete batches included.
                                var successfullyUpserted = 0;
                                var successfullyDeleted = 0;
                                var failedRecords = 0;

                                Task ProcessResults(IList<ChangeDetectionResult> objects)
                                {
                                    async Task SyncResults(IList<ChangeDetectionResult> results)
                                    {
                                        // ConvertToSyncOperations is lazy, so the operations are
                                        // built while the request body streams inside
                                        // UpsertToDataCache; the batch list must stay unchanged
                                        // until this await completes.
                                        var dataToPush = ConvertToSyncOperations(results, readerInfo);
                                        var response = await UpsertToDataCache(appNetworkClient, pointer, dataToPush);
                                        // Only status 200 is read as a reply with per-record
                                        // results; any other code, even another 2xx, counts the
                                        // whole batch as failed and marks none of it accepted.
                                        if (response.StatusCode == HttpStatusCode.OK)
                                        {
                                            var (sucessfulRecords, failed) = await GetSuccessAndFailuredRecords(pointer, response, objects);

                                            successfullyUpserted += sucessfulRecords.Count(c => c.Type != ChangeDetectionResultType.Deleted);
                                            successfullyDeleted += sucessfulRecords.Count(c => c.Type == ChangeDetectionResultType.Deleted);
                                            failedRecords += failed.Count;
                                            // Only the records the cache confirmed are handed back
                                            // to the detector as accepted; failed ones are left
                                            // out.
                                            await changeDetector.MarkChangeDetectedResultAsAcceptedAsync(sucessfulRecords);
                                        }
                                        else
                                        {
                                            var logContent = response.Content != null ? await response.Content.ReadAsStringAsync() : "(no content returned)";
                                            Log.Critical($"A critical error was encountered when " +
                                                         $"writing objects to AppNetwork. " +
                                                         $"Status code: {response.StatusCode}, content: {logContent}");
                                            failedRecords += objects.Count;
                                        }
                                    }

                                    return SyncResults(objects);
                                }

                                // The reader's full result is fetched before detection starts.
                                var objectsFromReader = await instance.GetDataAsync(CancellationToken);

                                var newRecords = 0;
                                var updatedRecords = 0;
                                var unchangedRecords = 0;
                                var deletedRecords = 0;

                                var results = changeDetector.DetectChanges(objectsFromReader);


                                var buffer = new List<ChangeDetectionResult>();
                                // Created and Updated results are counted and buffered; Unchanged
                                // ones are only counted, and any other type, Deleted included, is
                                // neither counted nor sent here.
                                foreach (var result in results)
                                {
                                    switch (result.Type)
                                    {
                                        case ChangeDetectionResultType.Created:
                                            newRecords++;
                                            buffer.Add(result);
                                            break;
                                        case ChangeDetectionResultType.Updated:
                                            updatedRecords++;
                                            buffer.Add(result);
                                            break;
                                        case ChangeDetectionResultType.Unchanged:
                                            unchangedRecords++;
                                            break;
                                    }

                                    // Flushes at exactly 50: 120 changed records, for example, go
                                    // out as 50, then 50, then 20 in the flush after the loop.
                                    // Clear runs only after the awaited send, because the lazy
                                    // operations read this list while the body streams.
                                    if (buffer.Count == AppNetworkBatchSize)
                                    {
                                        await ProcessResults(buffer);
                                        buffer.Clear();
                                    }
                                }

                                if (buffer.Any())
                                {
                                    await ProcessResults(buffer);
                                }

                                // Deletions are inferred only after all change batches have been
                                // sent, then grouped through Batch with AppNetworkBatchSize; with
                                // deletes disabled this step is skipped and deletedRecords stays
                                // 0.
                                if (!readerInfo.DisableDeletes)
                                {
                                    var batchedDeletedRecords = changeDetector.InferDeletedObjectsFromChangeDetectedObjects().Batch(AppNetworkBatchSize);
                                    foreach (var batch in batchedDeletedRecords)
                                    {
                                        var arrayOfDeleted = batch.ToArray();
                                        deletedRecords += arrayOfDeleted.Length;
                                        // Empty groups are skipped so no request is sent without
                                        // operations.
                                        if (arrayOfDeleted.Any())
                                        {
                                            await ProcessResults(arrayOfDeleted);
                                        }
                                    }
                                }

                                // Commit runs once per reader after all batches, even if some
                                // batches failed; an exception thrown earlier skips it, disposes
                                // the detector and reaches the outer catch.
                                await changeDetector.CommitAsync();

                                var changeDetectionLog = $"Change detection system determined that there were {newRecords} new records, {updatedRecords} updated records, " +
                                                         $"{unchangedRecords} unchanged records, and";
                                // These counts come from detection, while the sync log below
                                // reports what the cache confirmed, so the two logs can differ.
                                changeDetectionLog += readerInfo.DisableDeletes ? " deletes disabled" : $" {deletedRecords} deleted records";
                                changeDetectionLog += $" for object of type <{pointer}>.";
                                Log.Info(changeDetectionLog);

                                var syncLog = $"Finished writing <{pointer}> objects to the data cache. {successfullyUpserted} records successfully upserted,";
                                syncLog += readerInfo.DisableDeletes ? " deletes disabled," : $" {successfullyDeleted} record successfully deleted,";
                                syncLog += $" and {failedRecords} failed to upsert.";
                                Log.Info(syncLog);

                            }
                            finally
                            {
                                changeDetector?.Dispose();
                            }

                            continue;
                        }

                        // Plain path: every record becomes a keyless upsert, and nothing tracks
                        // which records the cache accepted.
                        var dataToPush = (await instance.GetDataAsync(CancellationToken)).Select(d => new SyncOperation("upsert",d));


                        await UpsertToDataCacheWithoutDiffySupport(appNetworkClient, pointer, dataToPush);
                    }
                    catch (Exception e)
                    {
                        // Errors are caught per reader, so a failing reader is logged and the loop
                        // moves on to the next one.
                        Log.Error($"An error occurred while executing a data reader for data object {pointer}.", e);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs the cache's reply with the sent batch by position: element i of the JSON array is
        /// taken to describe changeDetectionResults[i]. For two results and a reply of
        /// [{"status":"Ok"},{"status":"failed"}], the first is a success and the second a failure,
        /// because the status check ignores case.
        /// </summary>
        private async Task<(IList<ChangeDetectionResult> Success, IList<ChangeDetectionResult> Failed)> GetSuccessAndFailuredRecords(
            DataObjectPath pointer,
            HttpResponseMessage response,
            IList<ChangeDetectionResult> changeDetectionResults)
        {
            var successfulRecords = new List<ChangeDetectionResult>();
            var failedRecords = new List<ChangeDetectionResult>();
            var responseAsString = await response.Content.ReadAsStringAsync();
            // The body must be a JSON array; anything else makes JArray.Parse throw, and
            // RunAsync's catch logs that error for the reader.
            var parsedResponse = JArray.Parse(responseAsString);

            foreach (var jResponse in parsedResponse)
            {
                var index = parsedResponse.IndexOf(jResponse);
                var changeDetectionResult = changeDetectionResults.ElementAt(index);
                if (jResponse["status"].ToString().Equals("Failed", StringComparison.OrdinalIgnoreCase))
                {
                    // A failed delete is counted as a success, so the detector stops listing that
                    // record as deleted.
                    if (changeDetectionResult.Type == ChangeDetectionResultType.Deleted)
                    {

                        Log.Info($"Record {pointer}/{changeDetectionResult.UniqueValue} is marked as to be deleted, but was not found in our " +
                                    "data cache - this item will be removed from the diffy cache's list of deleted items. No action needs to be taken.");
                        successfulRecords.Add(changeDetectionResult);
                    }
                    else
                    {
                        Log.Error($"Failed to write object ({jResponse.SelectToken("keys")?.ToString(Formatting.None) ?? "null"}) to cache: {jResponse["error"]}");
                        failedRecords.Add(changeDetectionResult);
                    }
                }
                else
                {
                    successfulRecords.Add(changeDetectionResult);
                }
            }

            return (successfulRecords, failedRecords);
        }

        /// <summary>
        /// Maps results to operations lazily. Created and Updated become upserts carrying the
        /// object, and Deleted becomes a delete carrying only UniqueValue as its key unless deletes
        /// are disabled. Any other type, or a suppressed delete, yields null and is filtered out.
        /// </summary>
        private IEnumerable<SyncOperation> ConvertToSyncOperations(
            IEnumerable<ChangeDetectionResult> changeDetectionResults, CacheDataReaderInfo dataReaderInfo)
        {
            return changeDetectionResults.Select(result =>
            {
                switch (result.Type)
                {
                    case ChangeDetectionResultType.Created:
                    case ChangeDetectionResultType.Updated:
                        return new SyncOperation("upsert", result.Object);
                    case ChangeDetectionResultType.Deleted:
                        return dataReaderInfo.DisableDeletes ? null : new SyncOperation("delete", result.UniqueValue, null);
                    default:
                        return null;
                }
            }).Where(s => s != null);
        }

        protected async Task<HttpResponseMessage> UpsertToDataCache(HttpClient client,
            DataObjectPath dataObjectPointer, IEnumerable<SyncOperation> dataToPush)
        {
            var dataObject = dataObjectPointer.DataObjectCode;


            // Relative path, resolved against the base address of the client passed in; the
            // version segment is always appended with a leading slash.
            var endpointUrl = $"appnetwork/subscribers/{OrganizationContext.GetOrganization().UrlPart}/" +
                              $"{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}" +
                              $"{$"/{dataObjectPointer.SystemInterfaceVersion}"}" +
                              $"/data/{dataObject}/cache/sync";

            //Split up the array to deal with out of memory exceptions being thrown by the serializer
            var content = new PushStreamContent((stream, httpContent, context) =>
            {
                // Disposing the writers when the callback ends closes the request stream, and
                // closing it is what ends the streamed body.
                using var sw = new StreamWriter(stream);
                using var jtw = new JsonTextWriter(sw);

                var nonFirst = false;

                // Each item is serialized alone with SerializeObject and written raw, so
                // separating commas must be written by hand; nonFirst keeps a comma off the first
                // item, giving [a,b] for two items.
                jtw.WriteStartArray();
                foreach (var item in dataToPush)
                {
                    if (nonFirst)
                    {
                        jtw.WriteRaw(",");
                    }
                    else
                    {
                        nonFirst = true;
                    }
                    jtw.WriteRaw(JsonConvert.SerializeObject(item));
                }

                jtw.WriteEndArray();
            }, "application/json");


            // The body is sent as it is produced, and the response is returned unchecked for the
            // caller to inspect.
            return await client.PutAsync(endpointUrl, content);
        }

        /// <summary>
        /// Sends items in batches of 100 and only logs per-record failures; a non-success status
        /// throws from EnsureSuccessStatusCode, stops the remaining batches and reaches RunAsync's
        /// catch.
        /// </summary>
        protected async Task UpsertToDataCacheWithoutDiffySupport(HttpClient client, DataObjectPath dataObjectPointer, IEnumerable<object> dataToPush)
        {
            var dataObject = dataObjectPointer.DataObjectCode;

            Log.Info(string.Format(LogMessages.PushingDataObjectsToCacheWriter, dataObject));
            var endpointUrl = $"appnetwork/subscribers/{OrganizationContext.GetOrganization().UrlPart}/" +
                              $"{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}" +
                              $"{$"/{dataObjectPointer.SystemInterfaceVersion}"}" +
                              $"/data/{dataObject}/cache/sync";
            var processed = 0;
            var lastLogCount = 0;
            var uploadThreshold = 100;

            async Task SyncResults(List<object> results)
            {
                // Unlike UpsertToDataCache, each batch is fully built in memory as a JArray before
                // it is sent.
                var token = JArray.FromObject(results);

                var response = await client.PutAsJsonAsync(endpointUrl, token);
                response.EnsureSuccessStatusCode();

                var responseAsString = await response.Content.ReadAsStringAsync();

                try
                {
                    var parsedResponse = JArray.Parse(responseAsString);
                    foreach (var jResponse in parsedResponse)
                    {
                        //check for failures of upserts in the endpoint and log them out
                        var status = jResponse?["status"].ToString();
                        // This comparison is case-sensitive, unlike the ignore-case check in
                        // GetSuccessAndFailuredRecords.
                        if (status == "Failed")
                        {
                            Log.Error($"Failed to write object ({jResponse.SelectToken("keys")?.ToString(Formatting.None) ?? "null"}) to cache: {jResponse["error"]}");
                        }
                    }
                }
                catch (JsonReaderException ex)
                {
                    // An unparsable reply is only logged, and the batch still counts as processed.
                    Log.Error(ex.Message);
                }

                processed += results.Count;


                // Logs progress about every 10,000 items: with batches of 100 it first fires at
                // 10,000 and next at 20,000, because lastLogCount moves to the count at each log.
                if (processed - 10000 >= lastLogCount)
                {

                    Log.Info(string.Format(LogMessages.SuccessfullyPushedDataObjectsToCacheWritter, processed, dataObject));
                    lastLogCount = processed;
                }
            }

            var buffer = new List<object>();
            foreach (var chunk in dataToPush)
            {
                buffer.Add(chunk);

                if (buffer.Count == uploadThreshold)
                {
                    await SyncResults(buffer);
                    buffer.Clear();
                }
            }

            if (buffer.Any())
            {
                await SyncResults(buffer);
            }

            // Final total, logged even when nothing was sent (processed is then 0).
            Log.Info(string.Format(LogMessages.SuccessfullyPushedDataObjectsToCacheWritter, processed, dataObject));
        }

        /// <summary>
        /// One element of a sync request: upserts serialize as operation plus data, and deletes as
        /// operation plus key, because null fields are left out of the JSON.
        /// </summary>
        public class SyncOperation
        {
            [JsonProperty("operation")]
            public string Operation { get; }
            [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
            public string Key { get; }
            [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
            public object Data { get; }

            /// <summary>
            /// Keyless form, used for upserts.
            /// </summary>
            public SyncOperation(string operation, object data) : this(operation, null, data) { }

            public SyncOperation(string operation, string key, object data)
            {
                // A null operation throws ArgumentNullException first; an empty or whitespace one
                // throws ArgumentException.
                if (operation == null)
                    throw new ArgumentNullException(nameof(operation));
                if (string.IsNullOrWhiteSpace(operation))
                    throw new ArgumentException("Value cannot be null or whitespace.", nameof(operation));

                Operation = operation;
                Key = key;
                Data = data;
            }
        }
    }
}
