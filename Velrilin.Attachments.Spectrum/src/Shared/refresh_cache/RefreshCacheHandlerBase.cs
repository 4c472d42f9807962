/*
 * Refreshes a remote cache for one data object from a company's SQL data.
 * InternalHandleQueuedActionAsync validates the input over an open connection, loads Data and
 * calls SendToAppNetwork. SendToAppNetwork first sends deletes when they are enabled, then sends
 * the created and updated records found by the change detector, and then commits the detector.
 * Every batch of up to 100 goes through WriteToAppNetworkAndGetResultsAsync, which streams sync
 * operations in a PUT, matches each response item to its sent record by position, and tallies the
 * outcomes. Derived classes supply the input type, key extraction and key comparison.
 */
using ChangeAndDeletionTooling;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Shared.refresh_cache
{
    /// <summary>
    /// T is the parsed action input; the code here relies on its company code, its Validate method
    /// and its flag for refreshing deleted records.
    /// </summary>
    public abstract class RefreshCacheHandlerBase<T> : SpectrumActionHandlerBase where T : IRefreshCacheInput
    {
        /// <summary>
        /// Maximum number of operations per PUT; both the change loop and the delete loop flush a
        /// batch when it reaches this size.
        /// </summary>
        private const int AppNetworkBatchSize = 100;
        /// <summary>
        /// Holds the delete results the cache reported as successful or unchanged during the
        /// current delete pass. It is cleared at the start of each DeleteAndReturnDeletedCount and
        /// read at its end to decide which tracked hashes to remove. As instance state, it is
        /// shared by every call on the same handler.
        /// </summary>
        private readonly List<ChangeDetectionResult> _deletesAcceptedByAppNetwork = new List<ChangeDetectionResult>();
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// Neither this field nor _objectCacheEndpoint is assigned in this class, but
        /// InternalHandleQueuedActionAsync uses both without a null check, so they need values
        /// before a queued action is handled.
        /// </summary>
        protected IRefreshCacheDataReader _refreshCacheDataReader;
        protected string _objectCacheEndpoint;

        private IOrganizationContext _organizationContext;

        /// <summary>
        /// Used by Except to match cached keys against keys from the current Data; a cached key
        /// that compares equal to a current key counts as still existing and is not deleted.
        /// </summary>
        protected abstract IEqualityComparer<IRefreshCacheKey> GetComparer();
        /// <summary>
        /// The result becomes the key of the delete operation and the ObjectIdentifier matched when
        /// rows are removed from the V2 detector table.
        /// </summary>
        protected abstract string GetDiffCacheKey(IRefreshCacheKey o);
        /// <summary>
        /// Keys of the freshly read records; DeleteAndReturnDeletedCount subtracts them from the
        /// cached keys.
        /// </summary>
        protected abstract IEnumerable<IRefreshCacheKey> GetKeyFields(IEnumerable<JObject> data);

        /// <summary>
        /// Set once per run from the data reader before any change detection; both the delete pass
        /// and DetectChanges read it.
        /// </summary>
        public IEnumerable<JObject> Data { get; private set; }

        /// <summary>
        /// By default the JSON properties are bound onto T. Malformed JSON throws here, inside the
        /// caller's try block, so it ends up as a generic failed outcome.
        /// </summary>
        protected virtual T GetInput(string jsonInput)
        {
            return JObject.Parse(jsonInput).ToObject<T>();
        }

        /// <summary>
        /// Only the detector provider and the HTTP factory are null-checked; the logger and the
        /// organization context are stored as given, and the organization context is read only when
        /// the upload path is built.
        /// </summary>
        public RefreshCacheHandlerBase(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, IOrganizationContext organizationContext)
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider ?? throw new ArgumentNullException(nameof(dataObjectChangeDetectorProvider));
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
            _logger = logger;
            _organizationContext = organizationContext;
        }

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, System.Threading.CancellationToken cancellationToken)
        {
            // Each exception type becomes a failed outcome instead of propagating. Per-record
            // cache errors never reach these handlers: they are collected in errorList and still
            // end in a Successful outcome.
            try
            {
                //parsing of input data
                var pointer = new DataObjectPath(_objectCacheEndpoint);
                var input = GetInput(actionInstance.InputJson);
                //End of parsing input data

                using (var connection = GetOpenConnection(input.CompanyCode))
                //Start doing the work according to the action being called
                {
                    //Validate the input
                    var (isValid, code, userDefinedCode) = input.Validate(connection);
                    // A failed validation returns before any data is read or sent; the validator's
                    // code goes into the message and its user-defined code into the failure
                    // output.
                    if (!isValid)
                    {
                        var errMsg = "Invalid Input: " + code;
                        Logger.Error(errMsg);
                        return GetFailedOutcome("Bad Request", errMsg, userDefinedCode, "");
                    }

                    var errorList = new List<ActionError>();

                    // this is the success either number for the refresh cache. This is to be seperated from the app network summary where the app network data will be kept.
                    var appnetworkSummary = new AppNetworkActionsSummary();
                    var diffycacheSummary = new DiffyCacheActionsSummary();

                    // The detector is keyed by the object path string and stays open until sending
                    // finishes, so the CommitAsync inside SendToAppNetwork runs before it is
                    // disposed.
                    using (var changeDetector = _dataObjectChangeDetectorProvider.ProvideChangeDetector(pointer.ToString()))
                    {
                        // Data must be loaded before SendToAppNetwork because both the delete pass
                        // and change detection read this property.
                        Data = _refreshCacheDataReader.GetObjects(input);

                        var (diffycache, appnetwork) = await SendToAppNetwork(input, pointer, errorList, changeDetector);

                        diffycacheSummary.Add(diffycache);
                        appnetworkSummary.Add(appnetwork);
                        LogAppNetworkSummary(pointer.ToString(), diffycacheSummary, appnetworkSummary);
                    }

                    // A non-empty errorList only adds a log line; the outcome below is still
                    // Successful and carries the errors.
                    if (errorList.Count > 0)
                    {
                        var errMsg = $"Error posting some records to the pay_sequences endpoint. See job log for details";
                        Logger.Error(errMsg);
                    }

                    // added, changed and removed count only the records the cache confirmed as
                    // changed, while unchanged comes from the detector's own comparison.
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
            catch (BusinessException ex)
            {
                Logger.Error($"Business exception: {ex.Message}");
                return GetFailedOutcome("UserDefined", $"Business exception: {ex.Message}");
            }
            catch (SqlException ex)
            {
                Logger.Error($"Sql Exception : {ex.Message}", ex);
                return GetFailedOutcome("Unexpected Error", $"Sql Exception occured : {ex.Message}");
            }
            catch (HttpRequestException ex)
            {
                Logger.Error($"Http Request Exception : {ex.Message}", ex);
                return GetFailedOutcome("Unexpected Error", $"Http Request Exception occured : {ex.Message}");
            }
            catch (Exception ex)
            {
                Logger.Error($"Exception : {ex.Message}", ex);
                return GetFailedOutcome("Unexpected Error", $"Exception occured : {ex.Message}");
            }
        }

        /// <summary>
        /// "No change" is the part of what the detector flagged that the cache neither applied nor
        /// failed. For example, 10 flagged creates with 7 successful and 1 failed gives 2 no
        /// change. Records from a batch whose PUT did not return 200 appear in neither count, so
        /// they also land in this figure.
        /// </summary>
        private void LogAppNetworkSummary(string serviceName, DiffyCacheActionsSummary diffycacheSummary, AppNetworkActionsSummary appnetworkSummary)
        {
            var totalCreatedNoChange = diffycacheSummary.Create - appnetworkSummary.CreateSuccessful - appnetworkSummary.CreateFailed;
            var totalUpdatedNoChange = diffycacheSummary.Update - appnetworkSummary.UpdateSuccessful - appnetworkSummary.UpdateFailed;
            var totalDeletedNoChange = diffycacheSummary.Delete - appnetworkSummary.DeleteSuccessful - appnetworkSummary.DeleteFailed;

            Logger.Info($"App Network sync summary for \"{serviceName}\"\n" +
                $"Inserts: {appnetworkSummary.CreateSuccessful} successful, {totalCreatedNoChange} no change, {appnetworkSummary.CreateFailed} failed\n" +
                $"Updates: {appnetworkSummary.UpdateSuccessful} successful, {totalUpdatedNoChange} no change, {appnetworkSummary.UpdateFailed} failed\n" +
                $"Deletes: {appnetworkSummary.DeleteSuccessful} successful, {totalDeletedNoChange} no change, {appnetworkSummary.DeleteFailed} failed\n" +
                $"{diffycacheSummary.Unchange} unchanged");
        }

        /// <summary>
        /// With the default empty source, Split returns a one-element list that holds an empty
        /// string, so Source is never an empty list.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string code, string text, string userDefinedCode = "", string source = "")
        {
            return QueuedActionHandlerOutcome.Failed(new FailureOutput
            {
                code = code,
                user_defined_code = userDefinedCode,
                errors = new List<ActionError>
                {
                    new ActionError
                    {
                        Text = text,
                        Source = source.Split(',').ToList()
                    }
                }
            }
            );
        }

        /// <summary>
        /// Deletes run before change detection, so removed records are sent first. Created and
        /// Updated results are batched and Unchanged ones are only counted; any other result type
        /// is neither counted nor sent.
        /// </summary>
        private async Task<(DiffyCacheActionsSummary diffycache, AppNetworkActionsSummary appnetwork)> SendToAppNetwork(T input, DataObjectPath pointer, List<ActionError> errorList, IObjectChangeDetector changeDetector)
        {
            var diffyCacheSummary = new DiffyCacheActionsSummary();
            var appnetworkSummary = new AppNetworkActionsSummary();

            if (input.EnableRefreshDeletedRecords)
            {
                // From the delete pass, only the deleted count of its detector summary is taken
                // over, while its cache summary is merged whole.
                var (deletedDiffyCacheSummary, deletedAppNetworkSummary) = await DeleteAndReturnDeletedCount(input, pointer, errorList, changeDetector);
                diffyCacheSummary.AddDeleted(deletedDiffyCacheSummary.Delete);
                appnetworkSummary.Add(deletedAppNetworkSummary);
            }

            var result = changeDetector.DetectChanges(Data);

            var buffer = new List<ChangeDetectionResult>();
            foreach (var r in result)
            {
                switch (r.Type)
                {
                    case ChangeDetectionResultType.Created:
                        diffyCacheSummary.AddCreated();
                        buffer.Add(r);
                        break;
                    case ChangeDetectionResultType.Updated:
                        diffyCacheSummary.AddUpdated();
                        buffer.Add(r);
                        break;
                    case ChangeDetectionResultType.Unchanged:
                        diffyCacheSummary.AddUnchanged();
                        break;
                }

                // The batch flushes at exactly 100, so 250 changed records produce PUTs of 100 and
                // 100, and then one of 50 after the loop.
                if (buffer.Count == AppNetworkBatchSize)
                {
                    // Passing true marks the records the cache confirmed as accepted in the change
                    // detector.
                    var subsummary = await WriteToAppNetworkAndGetResultsAsync(buffer, pointer, errorList, changeDetector, true);
                    appnetworkSummary.Add(subsummary);
                    buffer.Clear();
                }
            }

            if (buffer.Any())
            {
                var subsummary = await WriteToAppNetworkAndGetResultsAsync(buffer, pointer, errorList, changeDetector, true);
                appnetworkSummary.Add(subsummary);
            }

            // Runs once after all batches, including any whose PUT failed; only the records that
            // the batch calls marked were confirmed by the cache.
            await changeDetector.CommitAsync();

            return (diffyCacheSummary, appnetworkSummary);
        }

        /// <summary>
        /// Sends one batch and turns the per-item response into counts. markChangeDetectedResult is
        /// true for created and updated batches, and false for delete batches, which record their
        /// accepted deletes in _deletesAcceptedByAppNetwork instead.
        /// </summary>
        private async Task<AppNetworkActionsSummary> WriteToAppNetworkAndGetResultsAsync(IList<ChangeDetectionResult> objects, DataObjectPath pointer, List<ActionError> errorList, IObjectChangeDetector changeDetector, bool markChangeDetectedResult)
        {
            // Uses the named "AppNetwork" client, so the factory's registration of that name
            // supplies the base address for the relative path built below.
            var client = _httpClientFactory.CreateClient("AppNetwork");

            var appnetworkSummary = new AppNetworkActionsSummary();

            var operations = ConvertToSyncOperations(objects);

            var response = await UpsertToDataCache(client, pointer, operations);

            // Only 200 leads to a parsed response. Any other status, including other 2xx codes,
            // adds a single error for the whole batch and returns an all-zero summary.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var (successfulRecords, failedRecords, unchangedRecords, refreshErrors) = await GetSuccessAndFailuredRecords(response, objects);

                foreach (var result in successfulRecords)
                {
                    switch (result.Type)
                    {
                        case ChangeDetectionResultType.Created:
                            appnetworkSummary.AddCreatedSuccessful();
                            break;
                        case ChangeDetectionResultType.Updated:
                            appnetworkSummary.AddUpdatedSuccessful();
                            break;
                        case ChangeDetectionResultType.Deleted:
                            appnetworkSummary.AddDeletedSuccessful();
                            break;
                    }
                }

                foreach (var result in failedRecords)
                {
                    switch (result.Type)
                    {
                        case ChangeDetectionResultType.Created:
                            appnetworkSummary.AddCreatedFailed();
                            break;
                        case ChangeDetectionResultType.Updated:
                            appnetworkSummary.AddUpdatedFailed();
                            break;
                        case ChangeDetectionResultType.Deleted:
                            appnetworkSummary.AddDeletedFailed();
                            break;
                    }
                }

                // Counts the items the cache took without failing but reported as causing no
                // change.
                foreach (var result in unchangedRecords)
                {
                    appnetworkSummary.AddUnchanged();
                }

                // Only successful records are marked; unchanged and failed ones are not.
                if (markChangeDetectedResult)
                {
                    await changeDetector.MarkChangeDetectedResultAsAcceptedAsync(successfulRecords);
                }
                errorList.AddRange(refreshErrors);

                // For deletes, an unchanged reply is kept alongside the successful ones, so both
                // kinds later lose their tracked hash; failed deletes do not.
                if (!markChangeDetectedResult)
                {
                    _deletesAcceptedByAppNetwork.AddRange(successfulRecords);
                    _deletesAcceptedByAppNetwork.AddRange(unchangedRecords);
                }
            }
            else
            {
                // When a body is present it is read, so that the status and the content appear
                // both in the log and in errorList.
                var data = response.Content == null ? "(no content returned)" : await response.Content.ReadAsStringAsync();
                var errMsg = $"A critical error was encountered when writing objects to AppNetwork. " +
                    $"Status code: {response.StatusCode}, content: {data}";
                _logger.Error(errMsg);
                errorList.Add(new ActionError { Text = errMsg });
            }

            return appnetworkSummary;
        }

        /// <summary>
        /// Drops results that ConvertToSyncOperation maps to null. The callers pass only Created,
        /// Updated or Deleted results, so nothing is dropped and response positions stay aligned
        /// with the input list.
        /// </summary>
        private IEnumerable<SyncOperation> ConvertToSyncOperations(IEnumerable<ChangeDetectionResult> changeDetectionResults)
        {
            return from result in changeDetectionResults
                   let operation = ConvertToSyncOperation(result)
                   where operation != null
                   select operation;
        }

        /// <summary>
        /// Created and Updated both become an upsert that carries the whole object; Deleted becomes
        /// a delete that carries only the unique key.
        /// </summary>
        private static SyncOperation ConvertToSyncOperation(ChangeDetectionResult result)
        {
            switch (result.Type)
            {
                case ChangeDetectionResultType.Created:
                case ChangeDetectionResultType.Updated:
                    return new SyncOperation("upsert", null, result.Object);
                case ChangeDetectionResultType.Deleted:
                    return new SyncOperation("delete", result.UniqueValue, null);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Serialized into the sync request with null Key or Data left out, so an upsert looks like
        /// {"operation":"upsert","data":{...}} and a delete like
        /// {"operation":"delete","key":"..."}.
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
                // A null operation gets ArgumentNullException; an empty or whitespace one gets
                // ArgumentException.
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
        /// Cast to int for the origin query parameter, so the default PartnerApp is sent as
        /// origin=1.
        /// </summary>
        public enum OperationOrigin
        {
            PartnerApp = 1,
            InternalPlatform = 2,
        }

        /// <summary>
        /// Finds cached keys that are missing from the current Data and sends them as delete
        /// operations in batches of 100. It then removes the tracked hashes of the deletes the
        /// cache accepted. The returned detector summary counts every key found missing, whatever
        /// the cache replied.
        /// </summary>
        private async Task<(DiffyCacheActionsSummary diffycache, AppNetworkActionsSummary appnetwork)> DeleteAndReturnDeletedCount(T input, DataObjectPath pointer, List<ActionError> errorList, IObjectChangeDetector changeDetector)
        {
            var diffyCacheSummary = new DiffyCacheActionsSummary();
            var appnetworkSummary = new AppNetworkActionsSummary();
            _deletesAcceptedByAppNetwork.Clear();
            var dataKeys = GetKeyFields(Data);
            // Except returns the distinct cached keys that have no match among the current keys
            // under GetComparer. For example, cached A, B, C against current A, C leaves B, which
            // becomes a Deleted result with no object and with GetDiffCacheKey(B) as its unique
            // value.
            var deletedRecordsList = (await _refreshCacheDataReader
                                        .GetCacheRecordsAsync<T>(input))
                                        .Except(dataKeys, GetComparer())
                                        .Select(o => new ChangeDetectionResult(null, GetDiffCacheKey(o), ChangeDetectionResultType.Deleted))
                                        .ToList();

            var deletedRecordsBatch = new List<ChangeDetectionResult>();

            foreach (var deletedRecord in deletedRecordsList)
            {
                deletedRecordsBatch.Add(deletedRecord);
                diffyCacheSummary.AddDeleted();

                // The condition uses >=, but the batch is cleared as soon as it reaches 100, so it
                // flushes at exactly 100 like the change loop.
                if (deletedRecordsBatch.Count() >= AppNetworkBatchSize)
                {
                    var subsummary = await WriteToAppNetworkAndGetResultsAsync(deletedRecordsBatch, pointer, errorList, changeDetector, false);
                    appnetworkSummary.Add(subsummary);
                    deletedRecordsBatch.Clear();
                }
            }

            if (deletedRecordsBatch.IsAny())
            {
                var subsummary = await WriteToAppNetworkAndGetResultsAsync(deletedRecordsBatch, pointer, errorList, changeDetector, false);
                appnetworkSummary.Add(subsummary);
            }

            // Temporarily handle the deletion of records from the SqliteObjectChangeDetectorV2,
            // only for keys whose delete the cache accepted; failed ones stay tracked for retry.
            if (changeDetector is SqliteObjectChangeDetectorV2 changeDetectorV2)
            {
                // Contains finds these because _deletesAcceptedByAppNetwork holds the same result
                // instances that came from deletedRecordsList through the batch. Each matching key
                // issues its own DELETE.
                foreach (var deletedRecord in deletedRecordsList.Where(r => _deletesAcceptedByAppNetwork.Contains(r)))
                {
                    await changeDetectorV2.Connection.ExecuteAsync(
                        "DELETE FROM ObjectHashesV2 WHERE ObjectIdentifier = @id",
                        new { id = deletedRecord.UniqueValue }
                    );
                }
            }

            return (diffyCacheSummary, appnetworkSummary);
        }

        /// <summary>
        /// Pairs each response item with the sent record at the same position, so the response
        /// array must list results in request order. For example, a Failed item, then an item with
        /// cacheChangeOccurred true, then a non-failed item without it mark records 0, 1 and 2 as
        /// failed, successful and unchanged.
        /// </summary>
        private async Task<(IList<ChangeDetectionResult> successfulRecords, IList<ChangeDetectionResult> failedRecords, IList<ChangeDetectionResult> unchangedRecords, IList<ActionError> refreshErrors)> GetSuccessAndFailuredRecords(HttpResponseMessage response, IList<ChangeDetectionResult> changeDetectionResults)
        {
            var successfulRecords = new List<ChangeDetectionResult>();
            var failedRecords = new List<ChangeDetectionResult>();
            var unchangedRecords = new List<ChangeDetectionResult>();
            var errors = new List<ActionError>();

            var responseArray = JArray.Parse(await response.Content.ReadAsStringAsync());

            foreach (var item in responseArray)
            {
                // IndexOf gives the item's position in the array, and ElementAt uses it to pick
                // the matching sent record.
                var index = responseArray.IndexOf(item);
                var result = changeDetectionResults.ElementAt(index);

                // Only the exact string "Failed" counts as failure; each failure is logged, added
                // to errors, and skips the change check below.
                if (item?["status"].ToString() == "Failed")
                {
                    var text = $"Failed to write object to cache: {item["error"]}";
                    _logger.Error(text);
                    errors.Add(new ActionError { Text = text });
                    failedRecords.Add(result);
                    continue;
                }


                // Any item that did not fail and whose cacheChangeOccurred is not true counts as
                // unchanged.
                if (item != null && item.Value<bool>("cacheChangeOccurred"))
                {
                    successfulRecords.Add(result);
                }
                else
                {
                    unchangedRecords.Add(result);
                }
            }

            return (successfulRecords, failedRecords, unchangedRecords, errors);
        }

        /// <summary>
        /// Builds the sync URL from the organization's URL part and from the path's partner system,
        /// interface, version and data object codes. It then PUTs the operations as a JSON array
        /// written straight to the request stream, so the sequence is enumerated only while the
        /// body is being sent.
        /// </summary>
        protected async Task<HttpResponseMessage> UpsertToDataCache(HttpClient client, DataObjectPath dataObjectPointer, IEnumerable<object> dataToPush, OperationOrigin origin = OperationOrigin.PartnerApp)
        {
            var DataObjectCode = dataObjectPointer.DataObjectCode;
            var uploadPath = $"appnetwork/subscribers/{_organizationContext.GetOrganization().UrlPart}/{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}/{dataObjectPointer.SystemInterfaceVersion}/data/{DataObjectCode}/cache/sync?origin={(int)origin}";

            var content = new PushStreamContent((Stream stream, HttpContent httpContent, TransportContext context) =>
                {
                    // Disposing these writers closes the request stream, which ends the pushed
                    // body.
                    using (var streamWriter = new StreamWriter(stream))
                    using (var jsonWriter = new JsonTextWriter(streamWriter))
                    {
                        // Stays false until the first item is written and is true after that, so a
                        // comma goes before every later item and three items give [a,b,c].
                        bool isFirst = false;

                        jsonWriter.WriteStartArray();
                        foreach (var dataItem in dataToPush)
                        {
                            if (isFirst)
                            {
                                jsonWriter.WriteRaw(",");
                            }
                            else
                            {
                                isFirst = true;
                            }
                            // Each item is serialized on its own and written raw inside the array
                            // started above.
                            jsonWriter.WriteRaw(JsonConvert.SerializeObject(dataItem));
                        }

                        jsonWriter.WriteEndArray();
                    }
                }, "application/json");

            return await client.PutAsync(uploadPath, content).ConfigureAwait(false);
        }

        /// <summary>
        /// Throws when the config list is null or has no matching entry. SingleOrDefault throws
        /// InvalidOperationException when codes are duplicated, and that exception is logged and
        /// rethrown. The authorization id is checked before the config is returned.
        /// </summary>
        protected SpectrumCompanyConfig GetSpectrumCompanyConfig(string companyCode)
        {
            try
            {
                var companyConfig = SystemConfig.SpectrumCompanyConfigs?.SingleOrDefault(x => x.CompanyCode == companyCode);
                if (companyConfig == null)
                {
                    throw new Exception("No Company Config found for company code " + companyCode);
                }
                ValidateAuthorizationId(companyConfig.AuthorizationId);
                return companyConfig;
            }
            catch (InvalidOperationException)
            {
                Logger.Error($"More than one company config was found for the company code {companyCode}.");
                throw;
            }
        }

        /// <summary>
        /// The connection is returned open and belongs to the caller;
        /// InternalHandleQueuedActionAsync disposes it with a using block.
        /// </summary>
        internal SqlConnection GetOpenConnection(string companyCode)
        {
            var config = GetSpectrumCompanyConfig(companyCode);

            var connection = new SqlConnection(config.ConnectionString);
            connection.Open();

            return connection;
        }

        /// <summary>
        /// Returns true or throws; it never returns false, so callers can ignore the result.
        /// </summary>
        protected bool ValidateAuthorizationId(string authorizationId)
        {
            if (!string.IsNullOrWhiteSpace(authorizationId))
            {
                return true;
            }

            Logger.ErrorFormat("Spectrum Data Exchange Authorization Id is not configured.");
            throw new Exception("Spectrum Data Exchange Authorization Id is invalid.");
        }
    }
}
