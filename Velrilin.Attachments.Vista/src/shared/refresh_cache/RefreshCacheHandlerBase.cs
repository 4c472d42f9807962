/*
 * Refreshes an external object cache from database rows: HandleQueuedActionAsync parses and
 * validates the queued input, reads rows as JSON objects through the protected data reader, and
 * passes them to a change detector that compares them with previously stored state. Created and
 * updated results go to the cache's HTTP endpoint in batches of 100 as upsert operations, and when
 * the input enables it, keys that are cached but no longer read are sent as delete operations.
 * Each response is matched to its batch by position, tallied into the two summary classes and
 * logged, and the detector is committed once at the end. Record-level failures become ActionError
 * entries without stopping later batches, while exceptions turn into a failed outcome.
 * _refreshCacheDataReader and _objectCacheEndpoint are never assigned here, so they must be set
 * before an action is handled.
 */
using ChangeAndDeletionTooling;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.shared.refresh_cache
{
    /// <summary>
    /// Counts the per-record outcomes the cache reported, split by operation and by success or
    /// failure.
    /// </summary>
    internal class AppNetworkActionsSummary
    {
        public int CreateSuccessful { get; private set; }
        public int UpdateSuccessful { get; private set; }
        public int DeleteSuccessful { get; private set; }
        public int CreateFailed { get; private set; }
        public int UpdateFailed { get; private set; }
        public int DeleteFailed { get; private set; }
        public int Unchanged { get; private set; }
        public void AddCreatedSuccessful()
        {
            CreateSuccessful++;
        }

        public void AddUpdatedSuccessful()
        {
            UpdateSuccessful++;
        }

        public void AddDeletedSuccessful()
        {
            DeleteSuccessful++;
        }

        public void AddCreatedFailed()
        {
            CreateFailed++;
        }

        public void AddUpdatedFailed()
        {
            UpdateFailed++;
        }

        public void AddDeletedFailed()
        {
            DeleteFailed++;
        }

        public void AddUnchanged()
        {
            Unchanged++;
        }
        /// <summary>
        /// Folds another summary's create, update and delete counts into this one; used to total
        /// the per-batch results.
        /// </summary>
        internal void Add(AppNetworkActionsSummary other)
        {
            CreateSuccessful += other.CreateSuccessful;
            UpdateSuccessful += other.UpdateSuccessful;
            DeleteSuccessful += other.DeleteSuccessful;
            CreateFailed += other.CreateFailed;
            UpdateFailed += other.UpdateFailed;
            DeleteFailed += other.DeleteFailed;
        }
    }

    /// <summary>
    /// Counts what the change detector found before anything is sent: created, updated and
    /// unchanged records, plus deleted keys.
    /// </summary>
    internal class DiffyCacheActionsSummary
    {
        public int Create { get; internal set; }
        public int Update { get; internal set; }
        public int Delete { get; internal set; }
        public int Unchange { get; internal set; }

        public void AddCreated()
        {
            Create++;
        }

        public void AddUpdated()
        {
            Update++;
        }

        public void AddDeleted()
        {
            Delete++;
        }

        public void AddUnchanged()
        {
            Unchange++;
        }

        /// <summary>
        /// Adds a whole count at once, used for all deleted keys found in one delete pass.
        /// </summary>
        public void AddDeleted(int count)
        {
            Delete += count;
        }

        internal void Add(DiffyCacheActionsSummary other)
        {
            Create += other.Create;
            Update += other.Update;
            Delete += other.Delete;
            Unchange += other.Unchange;
        }
    }

    /// <summary>
    /// T is the input type parsed from the action's JSON; its Validate result and
    /// EnableRefreshDeletedRecords flag decide whether the run proceeds and whether the delete pass
    /// runs.
    /// </summary>
    public abstract class RefreshCacheHandlerBase<T> : ActionHandlerBase where T : IRefreshCacheInput
    {
        /// <summary>
        /// Upper bound on the records in one HTTP call; the change loop and the delete loop both
        /// cut their work to this size.
        /// </summary>
        const int AppNetworkBatchSize = 100;
        /// <summary>
        /// Filled with results from delete batches that the cache accepted or reported unchanged,
        /// then read after all delete batches to choose which hash rows to remove.
        /// </summary>
        private readonly List<ChangeDetectionResult> _deletesAcceptedByAppNetwork = new List<ChangeDetectionResult>();
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        protected IRefreshCacheDataReader _refreshCacheDataReader;
        /// <summary>
        /// Turned into the DataObjectPath that names both the change detector's store and the cache
        /// target.
        /// </summary>
        protected string _objectCacheEndpoint;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// One entry in the JSON array sent to the cache: an operation name plus either a key
        /// (delete) or data (upsert); whichever is null is omitted from the JSON.
        /// </summary>
        private class SyncOperation
        {
            [JsonProperty("operation")]
            public string Operation { get; }

            [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
            public string Key { get; }

            [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
            public object Data { get; }

            public SyncOperation(string operation, string key, object data)
            {
                // A null operation gets ArgumentNullException and an empty or whitespace one gets
                // ArgumentException; key and data are not checked and may both be null.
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

        /// <summary>
        /// Rows read in the latest run, exposed through GetData; null until a run has read data.
        /// </summary>
        private IEnumerable<JObject> _data;
        public IEnumerable<JObject> GetData()
        {
            return _data;
        }

        protected RefreshCacheHandlerBase(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory) : base(systemConfig, logger, organizationContext)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider ?? throw new ArgumentNullException(nameof(dataObjectChangeDetectorProvider));
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
            _logger = logger;
        }

        /// <summary>
        /// Returns Failed for invalid input or any exception, and Successful otherwise, even when
        /// some records failed to write.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var ObjectCachePointer = new DataObjectPath(_objectCacheEndpoint);
                // Parses through the overridable GetInput; malformed JSON throws and ends up in
                // the general Exception catch as Unexpected Error.
                T input = GetInput(actionInstance.InputJson);
                // In this method the connection is used only by Validate, but it stays open until
                // the outcome is returned, across all HTTP calls.
                using (var connection = GetOpenConnection())
                {
                    // Validate returns a flag, a message and the offending property names;
                    // GetFailedOutcome splits the names on commas into the error's Source list.
                    var (success, message, invalidproperty) = input.Validate(connection);
                    if (!success)
                    {
                        var errorMessage = $"Invalid Input: {message}";
                        _logger.Error(errorMessage);
                        return GetFailedOutcome("Bad Request", errorMessage, source: invalidproperty);
                    }

                    var errorList = new List<ActionError>();
                    var appnetworkSummary = new AppNetworkActionsSummary();
                    var diffycacheSummary = new DiffyCacheActionsSummary();
                    // The detector is scoped to this block; SendToAppNetwork commits it before it
                    // is disposed.
                    using (var changeDetector = _dataObjectChangeDetectorProvider.ProvideChangeDetector(ObjectCachePointer.ToString()))
                    {
                        _data = _refreshCacheDataReader.GetObjects(input);
                        // Returns the detector's counts and the counts the cache reported;
                        // errorList is filled in place by every batch.
                        var (diffycacheObjectsSummary, appNetworkObjectsSummary) = await SendToAppNetwork(_data, input, ObjectCachePointer, errorList, changeDetector);
                        diffycacheSummary.Add(diffycacheObjectsSummary);
                        appnetworkSummary.Add(appNetworkObjectsSummary);
                        // Logged before the error check, so the summary appears even when some
                        // batches failed.
                        LogAppNetworkSummary(ObjectCachePointer.ToString(), diffycacheSummary, appnetworkSummary);
                    }

                    // Record errors do not fail the action: the outcome below is still Successful,
                    // with the errors carried in its output.
                    if (errorList.Count > 0)
                    {
                        var errorMessage = @"Error posting some records to the pay_sequences endpoint. See job log for details";
                        _logger.Error(errorMessage);
                    }

                    // added, changed and removed come from what the cache reported, while
                    // unchanged comes from the detector's count.
                    return QueuedActionHandlerOutcome.Successful(new SuccessOutput
                    {
                        added = appnetworkSummary.CreateSuccessful,
                        changed = appnetworkSummary.UpdateSuccessful,
                        removed = appnetworkSummary.DeleteSuccessful,
                        unchanged = diffycacheSummary.Unchange,
                        errors = errorList
                    });
                }
            }
            catch (BusinessException bex)
            {
                // A BusinessException gets code UserDefined; each of the other exception types
                // below is reported as Unexpected Error.
                _logger.Error($@"Business exception: {bex.Message}");
                return GetFailedOutcome("UserDefined", $@"Business exception: {bex.Message}");
            }
            catch (System.Data.SqlClient.SqlException sex)
            {
                _logger.Error($@"Sql Exception : {sex.Message}", sex);
                return GetFailedOutcome("Unexpected Error", $@"Sql Exception occured : {sex.Message}");
            }
            catch (HttpRequestException httpEx)
            {
                _logger.Error($@"Http Request Exception : {httpEx.Message}", httpEx);
                return GetFailedOutcome("Unexpected Error", $@"Http Request Exception occured : {httpEx.Message}");
            }
            catch (Exception ex)
            {
                _logger.Error($@"Exception : {ex.Message}", ex);
                return GetFailedOutcome("Unexpected Error", $@"Exception occured : {ex.Message}");
            }
        }

        /// <summary>
        /// Sends one batch and tallies the per-record results. markChangeDetectedResult is true for
        /// created/updated batches, which marks the cache's changed records as accepted on the
        /// detector, and false for delete batches, whose changed and unchanged records are
        /// collected into _deletesAcceptedByAppNetwork instead.
        /// </summary>
        private async Task<AppNetworkActionsSummary> WriteToAppNetworkAndGetResultsAsync(IEnumerable<ChangeDetectionResult> objects, DataObjectPath pointer, List<ActionError> errorList, IObjectChangeDetector changeDetector, bool markChangeDetectedResult)
        {
            var client = _httpClientFactory.CreateClient("AppNetwork");
            var appnetworkSummary = new AppNetworkActionsSummary();
            // Each record reaching here is Created, Updated or Deleted, so the operations line up
            // one-to-one with objects, which the position matching in GetSuccessAndFailuredRecords
            // depends on.
            var syncOperations = ConvertToSyncOperations(objects);
            var response = await UpsertToDataCache(client, pointer, syncOperations, OperationOrigin.PartnerApp);
            // Only 200 counts as a reply; any other status leaves every record in the batch
            // uncounted and adds a single error holding the status and body.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var (successfulRecords, failedRecords, unchangedRecords, refreshErrors) = await GetSuccessAndFailuredRecords(response, objects);
                foreach (var successfulRecord in successfulRecords)
                {
                    switch (successfulRecord.Type)
                    {
                        case ChangeDetectionResultType.Created: appnetworkSummary.AddCreatedSuccessful(); break;
                        case ChangeDetectionResultType.Updated: appnetworkSummary.AddUpdatedSuccessful(); break;
                        case ChangeDetectionResultType.Deleted: appnetworkSummary.AddDeletedSuccessful(); break;
                    }
                }

                foreach (var errorRecord in failedRecords)
                {
                    switch (errorRecord.Type)
                    {
                        case ChangeDetectionResultType.Created: appnetworkSummary.AddCreatedFailed(); break;
                        case ChangeDetectionResultType.Updated: appnetworkSummary.AddUpdatedFailed(); break;
                        case ChangeDetectionResultType.Deleted: appnetworkSummary.AddDeletedFailed(); break;
                    }
                }

                // Unchanged means the cache accepted the record but reported that its stored value
                // did not change.
                foreach (var _ in unchangedRecords)
                {
                    appnetworkSummary.AddUnchanged();
                }

                if (markChangeDetectedResult)
                {
                    // Only records the cache reported as changed are marked; failed and unchanged
                    // records are not.
                    await changeDetector.MarkChangeDetectedResultAsAcceptedAsync(successfulRecords);
                }

                errorList.AddRange(refreshErrors);

                // Delete batches skip marking; their keys are kept so DeleteAndReturnDeletedCount
                // can remove hash rows once every delete batch has finished.
                if (!markChangeDetectedResult)
                {
                    _deletesAcceptedByAppNetwork.AddRange(successfulRecords);
                    _deletesAcceptedByAppNetwork.AddRange(unchangedRecords);
                }
            }
            else
            {
                // A missing body is logged as a placeholder so the error line still reads cleanly.
                var data = response.Content == null ? "(no content returned)" : await response.Content.ReadAsStringAsync();
                string errorMessage = $@"A critical error was encountered when writing objects to AppNetwork. Status code: {response.StatusCode}, content: {data}";
                _logger.Error(errorMessage);
                errorList.Add(new ActionError { Text = errorMessage });
            }

            return appnetworkSummary;
        }

        /// <summary>
        /// Derives "no change" per operation as detected minus succeeded minus failed, which covers
        /// records the cache answered as unchanged and records in batches whose call failed.
        /// Example: 10 detected creates, 7 successful and 1 failed give 2 no change.
        /// </summary>
        private void LogAppNetworkSummary(string serviceName, DiffyCacheActionsSummary diffycacheSummary, AppNetworkActionsSummary appnetworkSummary)
        {
            var unchangedInsertsCount = diffycacheSummary.Create - appnetworkSummary.CreateSuccessful - appnetworkSummary.CreateFailed;
            var unchangedUpdatesCount = diffycacheSummary.Update - appnetworkSummary.UpdateSuccessful - appnetworkSummary.UpdateFailed;
            var unchangedDeletesCount = diffycacheSummary.Delete - appnetworkSummary.DeleteSuccessful - appnetworkSummary.DeleteFailed;
            // The interpolated strings use doubled braces, so they yield literal {0} placeholders
            // that string.Format then fills.
            _logger.Info($@"App Network sync summary for ""{serviceName}""" + "\n" +
                string.Format($"Inserts: {{0}} successful, {{1}} no change, {{2}} failed\n", appnetworkSummary.CreateSuccessful, unchangedInsertsCount, appnetworkSummary.CreateFailed) +
                string.Format($"Updates: {{0}} successful, {{1}} no change, {{2}} failed\n", appnetworkSummary.UpdateSuccessful, unchangedUpdatesCount, appnetworkSummary.UpdateFailed) +
                string.Format($"Deletes: {{0}} successful, {{1}} no change, {{2}} failed\n", appnetworkSummary.DeleteSuccessful, unchangedDeletesCount, appnetworkSummary.DeleteFailed) +
                string.Format($"{{0}} unchanged", diffycacheSummary.Unchange));
        }

        /// <summary>
        /// Override point for parsing; the default goes through JObject, so the JSON must be an
        /// object, and it converts to T with default serializer settings.
        /// </summary>
        protected virtual T GetInput(string jsonInput)
        {
            JObject respdata = JObject.Parse(jsonInput);
            return respdata.ToObject<T>();
        }

        /// <summary>
        /// Walks the detector's results once, counting each and buffering created and updated
        /// records, flushing a batch whenever the buffer reaches the batch size. It then sends the
        /// remainder, optionally runs the delete pass, and commits last, so the commit comes after
        /// every batch has been marked.
        /// </summary>
        private async Task<(DiffyCacheActionsSummary, AppNetworkActionsSummary)> SendToAppNetwork(IEnumerable<JObject> data, T input, DataObjectPath pointer, List<ActionError> errorList, IObjectChangeDetector changeDetector)
        {
            var diffyCacheSummary = new DiffyCacheActionsSummary();
            var appnetworkSummary = new AppNetworkActionsSummary();
            var changedRecords = changeDetector.DetectChanges(data);
            var buffer = new List<ChangeDetectionResult>();
            foreach (var changedRecord in changedRecords)
            {
                switch (changedRecord.Type)
                {
                    case ChangeDetectionResultType.Created:
                        diffyCacheSummary.AddCreated();
                        buffer.Add(changedRecord); break;
                    case ChangeDetectionResultType.Updated:
                        diffyCacheSummary.AddUpdated();
                        buffer.Add(changedRecord); break;
                    // Unchanged records are counted but never sent; other result types are neither
                    // counted nor sent here, and deletes are found separately by
                    // GetDeletedRecords.
                    case ChangeDetectionResultType.Unchanged:
                        diffyCacheSummary.AddUnchanged(); break;
                }

                // Example: 250 created or updated records go out as 100 and 100 inside the loop,
                // then 50 after it.
                if (buffer.Count == AppNetworkBatchSize) // ship a batch off for processing
                {
                    var batchResult = await WriteToAppNetworkAndGetResultsAsync(buffer, pointer, errorList, changeDetector, markChangeDetectedResult: true);
                    appnetworkSummary.Add(batchResult);
                    // Clearing must wait for the await: ConvertToSyncOperations and the response
                    // matching read the buffer lazily.
                    buffer.Clear();
                }
            }

            if (buffer.Any()) // process a partial batch
            {
                var batchResult = await WriteToAppNetworkAndGetResultsAsync(buffer, pointer, errorList, changeDetector, markChangeDetectedResult: true);
                appnetworkSummary.Add(batchResult);
            }

            // The delete pass runs only when the input enables it, and only after all upserts.
            if (input.EnableRefreshDeletedRecords)
            {
                var (diffycacheObjectsSummary, appNetworkObjectsSummary) = await DeleteAndReturnDeletedCount(data, input, pointer, errorList, changeDetector);
                // Only the Delete count is taken from the delete pass's detector summary.
                diffyCacheSummary.AddDeleted(diffycacheObjectsSummary.Delete);
                appnetworkSummary.Add(appNetworkObjectsSummary);
            }

            // An exception in any batch or in the delete pass skips this commit, so nothing from
            // this run is committed.
            await changeDetector.CommitAsync();
            return (diffyCacheSummary, appnetworkSummary);
        }

        /// <summary>
        /// Finds keys that are cached but absent from data and sends them as delete operations in
        /// batches without marking them on the detector. Afterwards, for the SQLite V2 detector, it
        /// removes the hash rows of the deletes the cache accepted.
        /// </summary>
        private async Task<(DiffyCacheActionsSummary, AppNetworkActionsSummary)> DeleteAndReturnDeletedCount(IEnumerable<JObject> data, T input, DataObjectPath pointer, List<ActionError> errorList, IObjectChangeDetector changeDetector)
        {
            var diffyCacheSummary = new DiffyCacheActionsSummary();
            var appnetworkSummary = new AppNetworkActionsSummary();
            int processed = 0;
            // Cleared here so entries left from an earlier run on this instance cannot remove hash
            // rows in this one.
            _deletesAcceptedByAppNetwork.Clear();
            List<ChangeDetectionResult> deletedRecordsList = await GetDeletedRecords(data, input);
            diffyCacheSummary.AddDeleted(deletedRecordsList.Count);
            
            // processed advances by the full batch size, so a short final batch ends the loop.
            // Example: 230 keys go out as 100, 100 and 30, with processed at 0, 100 and 200, then
            // 300.
            while (processed < deletedRecordsList.Count)
            {
                var batchResult = await WriteToAppNetworkAndGetResultsAsync(
                    deletedRecordsList.Skip(processed).Take(AppNetworkBatchSize),
                    pointer,
                    errorList,
                    changeDetector,
                    markChangeDetectedResult: false);
                appnetworkSummary.Add(batchResult);
                processed += AppNetworkBatchSize;
            }

            // Hash rows are removed only when the detector is the SQLite V2 type; any other
            // detector leaves its rows as they are. Rows are removed only for keys whose delete
            // the cache accepted; failed ones stay tracked for retry.
            var sqliteObjectChangeDetectorV2 = changeDetector as SqliteObjectChangeDetectorV2;
            if (sqliteObjectChangeDetectorV2 != null)
            {
                // The collected entries are the same instances taken from deletedRecordsList
                // through Skip/Take and ElementAt, so Contains finds them. Each accepted key, such
                // as keyid/42, costs one DELETE statement.
                foreach (var item in deletedRecordsList.Where(r => _deletesAcceptedByAppNetwork.Contains(r)))
                {
                    await sqliteObjectChangeDetectorV2.Connection.ExecuteAsync("DELETE FROM ObjectHashesV2 WHERE ObjectIdentifier = @id", new { id = item.UniqueValue });
                }
            }

            return (diffyCacheSummary, appnetworkSummary);
        }

        /// <summary>
        /// Wraps one error in a FailureOutput. source is split on commas, so "A,B" gives two Source
        /// entries, and the default empty source gives one empty entry.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string code, string text, string userDefinedCode = "", string source = "")
        {
            FailureOutput failureOutput = new FailureOutput();
            failureOutput.code = code;
            failureOutput.user_defined_code = userDefinedCode;
            failureOutput.errors = new List<ActionError>()
            {
                new ActionError
                {
                    Text = text, Source = @source.Split(',').ToList()
                }
            };
            return QueuedActionHandlerOutcome.Failed(failureOutput);
        }

        /// <summary>
        /// Created and Updated become an upsert carrying the whole object and no key, and Deleted
        /// becomes a delete carrying only the key. Other types map to null and are filtered out.
        /// The result is lazy and is evaluated again on each enumeration.
        /// </summary>
        private IEnumerable<SyncOperation> ConvertToSyncOperations(IEnumerable<ChangeDetectionResult> changeDetectionResults)
        {
            SyncOperation ConvertToSyncOperation(ChangeDetectionResult result)
            {
                switch (result.Type)
                {
                    case ChangeDetectionResultType.Created:
                    case ChangeDetectionResultType.Updated:
                        return new SyncOperation("upsert", default, result.Object);
                    case ChangeDetectionResultType.Deleted:
                        return new SyncOperation("delete", result.UniqueValue, default);
                    default: return null;
                }
            }

            return changeDetectionResults
                .Select(ConvertToSyncOperation)
                .Where(s => s != null);
        }

        /// <summary>
        /// Matches the JSON array in the response body to the sent records by position, so element
        /// i describes input i, and sorts each record into changed, failed or unchanged.
        /// </summary>
        private async Task<(IList<ChangeDetectionResult>, IList<ChangeDetectionResult>, IList<ChangeDetectionResult>, IList<ActionError>)> GetSuccessAndFailuredRecords(HttpResponseMessage response, IEnumerable<ChangeDetectionResult> changeDetectionResults)
        {
            var successfulRecords = new List<ChangeDetectionResult>();
            var failedRecords = new List<ChangeDetectionResult>();
            var unchangedRecords = new List<ChangeDetectionResult>();
            var errors = new List<ActionError>();
            var refreshResults = JArray.Parse(await response.Content.ReadAsStringAsync());
            foreach (var refreshResult in refreshResults)
            {
                // The response position picks the matching input; a response longer than the batch
                // makes ElementAt throw.
                var index = refreshResults.IndexOf(refreshResult);
                var changeDetectionResult = changeDetectionResults.ElementAt(index);
                // Only the exact status "Failed" counts as failure; any other or missing status is
                // treated as accepted.
                var status = refreshResult?["status"]?.ToString();
                if (status == "Failed")
                {
                    var errorMessage = $@"Failed to write object to cache: {refreshResult["error"]}";
                    _logger.Error(errorMessage);
                    errors.Add(new ActionError
                    {
                        Text = errorMessage
                    });
                    failedRecords.Add(changeDetectionResult);
                }
                else
                {
                    // Only true counts as changed; anything else sends the record to the unchanged
                    // list.
                    var cachedChanged = refreshResult?.Value<bool>("cacheChangeOccurred");
                    if (cachedChanged == true)
                    {
                        successfulRecords.Add(changeDetectionResult);
                    }
                    else
                    {
                        unchangedRecords.Add(changeDetectionResult);
                    }
                }
            }

            return (successfulRecords, failedRecords, unchangedRecords, errors);
        }

        /// <summary>
        /// Keys the reader reports as cached, minus the KeyID of each row in data, become Deleted
        /// results keyed keyid/{id} with no object. Example: cached 1, 2, 3 and rows 2, 3 give
        /// keyid/1. Except also drops duplicate cached keys. Each row needs a KeyID that converts
        /// to int. The method is virtual, so a derived handler can replace this rule.
        /// </summary>
        public virtual async Task<List<ChangeDetectionResult>> GetDeletedRecords(IEnumerable<JObject> data, IRefreshCacheInput input)
        {
            IEnumerable<int> cachedKeyIds = await _refreshCacheDataReader.GetKeyIdsOfCachedRecordsAsync(input);
            IEnumerable<int> newKeyids = data.Select(k => k["KeyID"].Value<int>());
            return cachedKeyIds.Except(newKeyids).Select(o => new ChangeDetectionResult(null, $@"keyid/{o}", ChangeDetectionResultType.Deleted)).ToList();
        }
    }
}
