/*
 * Refreshes the cached pay sequence records for one company, group and period end date by reading
 * the current records from the source and sending only the differences to the AppNetwork data
 * cache. The change detector compares the records with stored hashes. Created and updated records
 * are pushed in batches of 100, and with delete detection enabled, cached keys missing from the
 * source are pushed as deletes. The local UpsertCachedObjectsBatch function shares the added,
 * changed, removed and failed counters with the handler, and marks accepted upserts on the
 * detector. The detector is committed once all batches are sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using ChangeAndDeletionTooling;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared_schema;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dapper;
using System.Data;
using System.Data.SQLite;
using PriviNia.Core.Extensions;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.refresh_pay_period
{
    public class Handler : ActionHandlerBase
    {
        /// <summary>
        /// Largest number of operations per sync request, shared by the delete batches and the
        /// upsert batches.
        /// </summary>
        const int appNetworkBatchSize = 100;
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private IHttpClientFactory _httpClientFactory;
        private GnetLogger.ILogger _logger;

        public Handler(ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, IOrganizationContext organizationContext, 
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory,IAppNetworkExplorerClient appNetworkExplorerClient
            ) : base(systemConfig, logger, organizationContext)
        {
            // Only the change detector provider and the HTTP client factory are null-checked; the
            // logger and explorer client are stored as given.
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider ??
                                                throw new ArgumentNullException(nameof(dataObjectChangeDetectorProvider));
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
            _logger = logger;
            _appNetworkExplorerClient = appNetworkExplorerClient;
        }
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // These counters hold only what the cache confirmed, and the local batch function
            // updates them. They feed both the success and the failure outcome, so a partial run
            // still reports its progress.
            int added = 0;
            int changed = 0;
            int removed = 0;
            int failedRecords = 0;
            try
            {
                // UpsertToDataCache sends a relative URL, so it relies on the base address of this
                // named client.
                var appNetworkClient = _httpClientFactory.CreateClient("AppNetwork");

                var pointer = new DataObjectPath("vista/pr/2/pay_sequences");

                //Deserialize the input of this action into a strongly typed object
                var input = JObject.Parse(actionInstance.InputJson).ToObject<Input>();

                var dataReader = new DataReader(SystemConfig, _logger, new DataReaderConfig {UploadObject = true}, _appNetworkExplorerClient, _httpClientFactory, OrganizationContext);

                var changeDetector = _dataObjectChangeDetectorProvider.ProvideChangeDetector(pointer.ToString());

                IEnumerable<ChangeDetectionResult> detectionResults;
                try
                {
                    var data = dataReader.GetObjects(input).AsEnumerable();
                    
                    var newRecords = 0;
                    var updatedRecords = 0;
                    var unchangedRecords = 0;
                    var deletedRecords = 0;
                    
                    // Deletes never come from the change detector. They are found by comparing the
                    // cache's key IDs with the KeyID of each current record. For example, with
                    // cache keys 5 and 7 and one source record with KeyID 5, this yields a single
                    // Deleted result whose unique value is "keyid/7".
                    if (input.EnableRefreshDeletedRecords)
                    {
                        var deletedRecordsList = (await dataReader.GetCacheRecordsAsync(input)).Where
                        (cacheKeyID => data.Any(x => x["KeyID"].Value<int>() == cacheKeyID) == false)
                            .Select(o => new ChangeDetectionResult(null, $"keyid/{o}", ChangeDetectionResultType.Deleted))
                            .ToList();
                        // 250 deletes are sent as batches of 100, 100 and 50, with the remainder
                        // flushed after the loop.
                        var deletedRecordsBatch = new List<ChangeDetectionResult>();
                        
                        foreach (var deletedResult in deletedRecordsList)
                        {
                            deletedRecordsBatch.Add(deletedResult);
                            deletedRecords++;
                            if (deletedRecordsBatch.Count() >= appNetworkBatchSize)
                            {
                                // False skips MarkChangeDetectedResultAsAcceptedAsync, since these
                                // results did not come from the detector.
                                await UpsertCachedObjectsBatch(deletedRecordsBatch, false);
                                deletedRecordsBatch.Clear();
                            }
                        }

                        if (deletedRecordsBatch.IsAny())
                        {
                            await UpsertCachedObjectsBatch(deletedRecordsBatch, false);
                        }
                        
                        
                        // Only the SQLite V2 detector has its stored hashes removed for deleted
                        // keys. Rows are deleted by identifier for every entry in the list,
                        // whatever the cache replied, and before DetectChanges runs.
                        if(changeDetector is SqliteObjectChangeDetectorV2 sqliteChangeDetector)
                        {
                            foreach (var deletedResult in deletedRecordsList)
                            {
                                await sqliteChangeDetector.Connection.ExecuteAsync("DELETE FROM ObjectHashesV2 WHERE ObjectIdentifier = @id",
                                    new{id = deletedResult.UniqueValue});
                            }
                        }
                    }
                    
                    // Unchanged results are counted but never sent.
                    detectionResults = changeDetector.DetectChanges(data);
                    
                    var buffer = new List<ChangeDetectionResult>();
                    //Batching the processing of newly discovered data
                    foreach (var detectionResult in detectionResults)
                    {
                        switch (detectionResult.Type)
                        {
                            case ChangeDetectionResultType.Created:
                                newRecords++;
                                buffer.Add(detectionResult);
                                break;
                            case ChangeDetectionResultType.Updated:
                                updatedRecords++;
                                buffer.Add(detectionResult);
                                break;
                            case ChangeDetectionResultType.Unchanged:
                                unchangedRecords++;
                                break;
                            //Deletes are not performed through the change detector.
                        }
                        // The buffer grows by one at most per result and is cleared at the limit,
                        // so checking for equality is enough.
                        if (buffer.Count == appNetworkBatchSize)
                        {
                            await UpsertCachedObjectsBatch(buffer, true);
                            buffer.Clear();
                        }
                    }
                    
                    // Sends the last partial batch, for example the 30 results left over from 230
                    // changes.
                    if(buffer.Any())
                    {
                        await UpsertCachedObjectsBatch(buffer, true);
                    }
                    // Commits after every batch has been sent, so the acceptances recorded during
                    // the batches are saved together.
                    await changeDetector.CommitAsync();
                    
                    _logger.Info($"Change detection system determined that there were {newRecords} new records, {updatedRecords} updated records, " +
                                 $"{unchangedRecords} unchanged records, and {deletedRecords} deleted records for object of type <{pointer}>.",
                        null,
                        null);
                    _logger.Info($"Finished writing <{pointer}> objects to the data cache. {added + changed} records successfully upserted, " +
                                 $"{deletedRecords} record successfully deleted, and {failedRecords} failed.",
                        null,
                        null);
                }
                finally
                {
                    // Runs even when reading, syncing or committing throws, so the detector is
                    // always disposed.
                    changeDetector?.Dispose();
                }

                // A single rejected record fails the whole action, but the outcome still carries
                // the added, changed and removed counts.
                if (failedRecords > 0)
                {
                    var message = "Error posting some records to the pay_sequences endpoint.  See job log for details";
                    Logger.Error(message,null,null);
                    return GetFailedOutcome(added, changed, removed, message);
                }

                return QueuedActionHandlerOutcome.Successful(new SuccessOutput
                { 
                    added = added,
                    changed = changed,
                    removed = removed
                });

                // Converts a batch to sync operations and PUTs them to the cache. On a 200
                // response it splits the batch by per-item status, adds the successes to the
                // counters by result type, and counts the failures. Any other status counts the
                // whole batch as failed. Every batch holds only Created, Updated or Deleted
                // results, so conversion drops none of them and the response positions line up
                // with the batch.
                async Task UpsertCachedObjectsBatch(IList<ChangeDetectionResult> objects, bool markChangeDetectedResult)
                {
                    var syncOperations = ConvertToSyncOperations(objects);
                    var response = await UpsertToDataCache(appNetworkClient, pointer, syncOperations);
                    
                    //Check the response to see which of these objects failed to upsert. For those that did not, mark the records as seen.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var (successfulRecords, failedBatchRecords) = await GetSuccessAndFailuredRecords(response, objects);
                        added += successfulRecords.Count(c => c.Type == ChangeDetectionResultType.Created);
                        changed += successfulRecords.Count(c => c.Type == ChangeDetectionResultType.Updated);
                        removed += successfulRecords.Count(c => c.Type == ChangeDetectionResultType.Deleted);
                        
                        // Only upsert batches record acceptance, so that rejected records keep
                        // showing as changed on the next run.
                        if(markChangeDetectedResult == true)
                            await changeDetector.MarkChangeDetectedResultAsAcceptedAsync(successfulRecords);
                        
                        failedRecords += failedBatchRecords.Count;
                    }
                    else
                    {
                        // Logs the response body for the error, or a placeholder when there is no
                        // content.
                        var description = response.Content == null ? "(no content returned)" : await response.Content.ReadAsStringAsync();
                        _logger.Error($"A critical error was encountered when writing objects to AppNetwork. Status code: {response.StatusCode}, content: {description}", null, null);
                        failedRecords += objects.Count;
                    }
                }
            }
            catch (System.Data.SqlClient.SqlException se)
            {
                Logger.Error("Sql Exception : " + se.Message, se);
                return GetFailedOutcome(added, changed, removed, "Sql Exception occured : " + se.Message);
            }
        }

        /// <summary>
        /// Builds a failed outcome with one error entry that joins the given message to the base
        /// class's ErrorText.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(int added, int changed, int removed, string message)
        {
            return QueuedActionHandlerOutcome.Failed(
                    new FailureOutput()
                    {
                        added = added,
                        changed = changed,
                        removed = removed,
                        errors = new List<ActionFailureOutput.ErrorPoco>
                        {
                            new ActionFailureOutput.ErrorPoco
                            {
                                text = $"{message} : {this.ErrorText}"
                            }
                        }
                    }
                );
        }

        /// <summary>
        /// Created and Updated results become upserts that carry the whole object and no key.
        /// Deleted results become deletes that carry only the unique value as the key. Any other
        /// type becomes null and is filtered out. The sequence is lazy, so it is only enumerated
        /// when the request body is written.
        /// </summary>
        private IEnumerable<SyncOperation> ConvertToSyncOperations(IEnumerable<ChangeDetectionResult> changeDetectionResults)
        {
            SyncOperation ConvertToSyncOperation(ChangeDetectionResult result)
            {
                switch (result.Type)
                {
                    case ChangeDetectionResultType.Created:
                    case ChangeDetectionResultType.Updated:
                        return new SyncOperation("upsert", null, result.Object);

                    case ChangeDetectionResultType.Deleted:
                        return new SyncOperation("delete", result.UniqueValue, null);
                }

                return null;
            }

            return changeDetectionResults.Select(ConvertToSyncOperation).Where(s => s != null);
        }

        /// <summary>
        /// Builds the subscriber sync URL from the organization's URL part and the parts of the
        /// data object path, then PUTs the operations to it.
        /// </summary>
        private async Task<HttpResponseMessage> UpsertToDataCache(HttpClient client, DataObjectPath dataObjectPointer, IEnumerable<SyncOperation> dataToPush)
        {
            var dataObjectCode = dataObjectPointer.DataObjectCode;
            var syncRequestURL =
                $"appnetwork/subscribers/{OrganizationContext.GetOrganization().UrlPart}/" +
                $"{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}" +
                $"/{dataObjectPointer.SystemInterfaceVersion}/data/{dataObjectCode}/cache/sync"; 
            
            
            // The body is streamed as it is serialized instead of being built in memory first.
            // Disposing the writers closes the stream, which ends the request content.
            PushStreamContent pushContent = new PushStreamContent((stream, content, context) =>
            {
                using (var sw = new StreamWriter(stream))
                using (var jw = new Newtonsoft.Json.JsonTextWriter(sw))
                {
                    bool firstLoopPassed = false;
                    jw.WriteStartArray();
                    foreach (var item in dataToPush)
                    {
                        // WriteRaw bypasses the writer's own tracking of separators, so commas are
                        // added by hand. Two operations produce [{...},{...}].
                        if (firstLoopPassed)
                        {
                            jw.WriteRaw(",");
                        }
                        else
                        {
                            firstLoopPassed = true;
                        }
                        jw.WriteRaw(JsonConvert.SerializeObject(item));
                    }
                    jw.WriteEndArray();
                }
            }, "application/json");

            return await client.PutAsync(syncRequestURL, pushContent);
        }

        /// <summary>
        /// Pairs each element of the response array with the batch entry at the same position. This
        /// assumes the cache answers in request order, with one element per operation.
        /// </summary>
        private async Task<(IList<ChangeDetectionResult> successfulRecords, IList<ChangeDetectionResult> failedRecords)>
            GetSuccessAndFailuredRecords(HttpResponseMessage response,
                IList<ChangeDetectionResult> changeDetectionResults)
        {
            var successfulRecords = new List<ChangeDetectionResult>();
            var failedRecords = new List<ChangeDetectionResult>();

            var jsonContent = JArray.Parse(await response.Content.ReadAsStringAsync());

            foreach (var token in jsonContent)
            {
                var index = jsonContent.IndexOf(token);
                var record = changeDetectionResults.ElementAt(index);
            
                // Only an explicit "Failed" status counts as a failure. A missing status or any
                // other value is treated as success.
                if (token?["status"]?.ToString() == "Failed")
                {
                    _logger.Error($"Failed to write object to cache: {token["error"]}", null, null);
                    failedRecords.Add(record);
                }
                else
                {
                    successfulRecords.Add(record);
                }
            }
            return (successfulRecords, failedRecords);
        }

        /// <summary>
        /// One entry of the sync request body. Its key and data are left out of the JSON when null,
        /// so a delete serializes as {"operation":"delete","key":"keyid/7"} and an upsert as an
        /// operation with data.
        /// </summary>
        private class SyncOperation
        {
            [JsonProperty("operation")]
            public string Operation { get; }
            
            [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
            public string Key { get; } //oneOf: { data } | { key }, not both

            [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
            public object Data { get; }
            
            public SyncOperation(string operation, string key, object data)
            {
                // A null operation is checked first, so it raises ArgumentNullException rather
                // than the whitespace ArgumentException.
                if (operation == null)
                {
                    throw new ArgumentNullException(nameof(operation));
                }

                if (string.IsNullOrWhiteSpace(operation))
                {
                    throw new ArgumentException("Value cannot be null or whitespace.", nameof(operation));
                }

                Operation = operation;
                Key = key;
                Data = data;
            }
        }
    }
}
