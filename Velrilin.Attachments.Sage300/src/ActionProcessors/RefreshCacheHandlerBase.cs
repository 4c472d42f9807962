using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ChangeAndDeletionTooling;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    public abstract class RefreshCacheHandlerBase<T> : ActionHandlerBase
        where T : IRefreshCacheInput
    {
        const int AppNetworkBatchSize = 100;
        private readonly List<ChangeDetectionResult> _deletesAcceptedByAppNetwork = new List<ChangeDetectionResult>();
        readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        readonly IHttpClientFactory _httpClientFactory;
        readonly ILogger _logger;
        protected IRefreshCacheDataReader _refreshCacheDataReader;

        private readonly ISageConnection _sageConnection;
        protected string _objectCacheEndpoint;
        public IRefreshCacheDataReader RefreshCacheDataReader { get => _refreshCacheDataReader; set => _refreshCacheDataReader = value; }

        public IEnumerable<JObject> Data { get; private set; }

        public RefreshCacheHandlerBase(
            Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ISageConnection sageConnection)
            : base(systemConfig, logger, organizationContext)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider 
                ?? throw new System.ArgumentNullException(nameof(dataObjectChangeDetectorProvider));
            _httpClientFactory = httpClientFactory 
                ?? throw new System.ArgumentNullException(nameof(httpClientFactory));
            _logger = logger;
            _sageConnection = sageConnection;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            try
            {
                var pointer = new DataObjectPath(_objectCacheEndpoint);
                
                var input = JObject.Parse(actionInstance.InputJson).ToObject<T>();

                using (var connection = _sageConnection.GetConnection())
                {
                    var (isValid, errorMessage, source) = input.Validate(connection);
                    if (!isValid)
                    {
                        var log = "Invalid Input: " + errorMessage;
                        Logger.Error(log);
                        return GetFailedOutcome("Bad Request", log, source : source);
                    }

                    List<ActionError> errorList = new List<ActionError>();
                    AppNetworkActionsSummary appnetworkSummary = new AppNetworkActionsSummary();
                    DiffyCacheActionsSummary diffycacheSummary = new DiffyCacheActionsSummary();

                    using (var changeDetector = _dataObjectChangeDetectorProvider
                        .ProvideChangeDetector(pointer.ToString()))
                    {

                        Data = _refreshCacheDataReader.GetObjects(input);
                        

                        (var diffyCacheActions, var appnetworkActions) = await SendToAppNetwork(input, pointer, errorList, changeDetector);
                        diffycacheSummary.Add(diffyCacheActions);
                        appnetworkSummary.Add(appnetworkActions);

                        LogAppNetworkSummary(pointer.ToString(), diffycacheSummary, appnetworkSummary);
                    }

                    if (errorList.Count > 0)
                    {
                        var log = $"Error posting some records to the pay_sequences endpoint. See job log for details";
                        Logger.Error(log);
                    }

                    var succeededOutput = new SuccessOutput
                    {
                        added = appnetworkSummary.CreateSuccessful,
                        changed = appnetworkSummary.UpdateSuccessful,
                        removed = appnetworkSummary.DeleteSuccessful,
                        unchanged = diffycacheSummary.Unchange,
                        Errors = errorList,

                    };

                    return QueuedActionHandlerOutcome.Successful(succeededOutput);

                }
            }
            catch (SqlException ex)
            {
                Logger.Error("Sql Exception : " + ex.Message, ex);
                return GetFailedOutcome("Unexpected Error", "Sql Exception occured : " + ex.Message);
            }
            catch (HttpRequestException ex)
            {
                Logger.Error("Http Request Exception : " + ex.Message, ex);
                return GetFailedOutcome("Unexpected Error", "Http Request Exception occured : " + ex.Message);
            }
            catch (System.Exception ex)
            {
                Logger.Error("Exception : " + ex.Message, ex);
                return GetFailedOutcome("Unexpected Error", "Exception occured : " + ex.Message);
            }
        }

        private async Task<AppNetworkActionsSummary> WriteToAppNetworkAndGetResultsAsync(
            IList<ChangeDetectionResult> objects,
            DataObjectPath pointer,
            List<ActionError> errorList,
            IObjectChangeDetector changeDetector,
            bool markChangeDetectedResult)
        {
            var httpClient = _httpClientFactory.CreateClient("AppNetwork");
                
            AppNetworkActionsSummary appnetworkSummary = new AppNetworkActionsSummary();
            
            var syncOperations = ConvertToSyncOperations(objects);

            var response = await UpsertToDataCache(httpClient, pointer, syncOperations, OperationOrigin.PartnerApp);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var (successfulRecords, failedRecords, unchangedRecords, refreshErrors) = await GetSuccessAndFailuredRecords(response, objects);

                foreach (var record in successfulRecords)
                {
                    switch (record.Type)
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
                        default:
                            break;
                    }
                }

                foreach (var record in failedRecords)
                {
                    switch (record.Type)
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
                        default:
                            break;
                    }
                }

                foreach(var i in unchangedRecords)
                {
                    appnetworkSummary.AddUnchanged();
                }

                if (markChangeDetectedResult) 
                {
                    // Mark the necessary results as accepted.
                    await changeDetector.MarkChangeDetectedResultAsAcceptedAsync(successfulRecords);
                }
                
                errorList.AddRange(refreshErrors);

                if (!markChangeDetectedResult)
                {
                    _deletesAcceptedByAppNetwork.AddRange(successfulRecords);
                    _deletesAcceptedByAppNetwork.AddRange(unchangedRecords);
                }
            }
            else
            {
                var content = response.Content == null ? "(no content returned)" : await response.Content.ReadAsStringAsync();


                var log = $"A critical error was encountered when writing objects to AppNetwork. Status code: {response.StatusCode}, content: {content}";

                _logger.Error(log);
                errorList.Add(new ActionError { Text = log });
            }

            return appnetworkSummary;
        }

        private void LogAppNetworkSummary(string serviceName, DiffyCacheActionsSummary diffycacheSummary, AppNetworkActionsSummary appnetworkSummary)
        {
            // Calculute differences
            var creates = diffycacheSummary.Create - appnetworkSummary.CreateSuccessful - appnetworkSummary.CreateFailed;
            var updates = diffycacheSummary.Update - appnetworkSummary.UpdateSuccessful - appnetworkSummary.UpdateFailed;
            var deletes = diffycacheSummary.Delete - appnetworkSummary.DeleteSuccessful - appnetworkSummary.DeleteFailed;

            var message = $"App Network sync summary for \"{serviceName}\"\n" +
                $"Inserts: {appnetworkSummary.CreateSuccessful} successful, {creates} no change, {appnetworkSummary.CreateFailed} failed\n" +
                $"Updates: {appnetworkSummary.UpdateSuccessful} successful, {updates} no change, {appnetworkSummary.UpdateFailed} failed\n" +
                $"Deletes: {appnetworkSummary.DeleteSuccessful} successful, {deletes} no change, {appnetworkSummary.DeleteFailed} failed\n" +
                $"{diffycacheSummary.Unchange} unchanged";

            Logger.Info(message);
        }

        private async Task<(DiffyCacheActionsSummary, AppNetworkActionsSummary)> SendToAppNetwork(T input, DataObjectPath pointer, List<ActionError> errorList, IObjectChangeDetector changeDetector)
        {
            DiffyCacheActionsSummary diffyCacheSummary = new DiffyCacheActionsSummary();
            AppNetworkActionsSummary appnetworkSummary = new AppNetworkActionsSummary();

            if (input.EnableRefreshDeletedRecords)
            {
                (var diffyCacheDeleteSummary, var appnetworkDeleteSummary) = await DeleteAndReturnDeletedCount(input, pointer, errorList, changeDetector);
                diffyCacheSummary.AddDeleted(diffyCacheDeleteSummary.Delete);
                appnetworkSummary.Add(appnetworkDeleteSummary);

            }

            var changedObjects = changeDetector.DetectChanges(Data);

            var buffer = new List<ChangeDetectionResult>();

            foreach (var objectData in changedObjects)
            {
                switch (objectData.Type)
                {
                    case ChangeDetectionResultType.Created:
                        diffyCacheSummary.AddCreated();
                        buffer.Add(objectData);
                        break;
                    case ChangeDetectionResultType.Updated:
                        diffyCacheSummary.AddUpdated();
                        buffer.Add(objectData);
                        break;
                    case ChangeDetectionResultType.Unchanged:
                        diffyCacheSummary.AddUnchanged();
                        break;
                    default:
                        break;
                }

                if (buffer.Count == AppNetworkBatchSize)
                {
                    var appnetworkResults = await WriteToAppNetworkAndGetResultsAsync(buffer, pointer, errorList, changeDetector, true);
                    appnetworkSummary.Add(appnetworkResults);

                    buffer.Clear();
                }
            }

            if (buffer.Any())
            {
                var appnetworkResults = await WriteToAppNetworkAndGetResultsAsync(buffer, pointer, errorList, changeDetector, true);
                appnetworkSummary.Add(appnetworkResults);
            }

            await changeDetector.CommitAsync();

            return (diffyCacheSummary, appnetworkSummary);
        }

        private async Task<(DiffyCacheActionsSummary, AppNetworkActionsSummary)> DeleteAndReturnDeletedCount(T input, DataObjectPath pointer, List<ActionError> errorList, IObjectChangeDetector changeDetector)
        {

            DiffyCacheActionsSummary diffyCacheSummary = new DiffyCacheActionsSummary();
            AppNetworkActionsSummary appnetworkSummary = new AppNetworkActionsSummary();

            _deletesAcceptedByAppNetwork.Clear();

            var dataKeys = GetKeyFields(Data);
            
            var deletedRecordsList = (await _refreshCacheDataReader.GetCacheRecordsAsync<T>(input))
                .Except(dataKeys, GetComparer())
                .Select(
                o => new ChangeDetectionResult(
                    null,
                    GetDiffCacheKey(o)
                    , ChangeDetectionResultType.Deleted))
                    .ToList();

            var deletedRecordsBatch = new List<ChangeDetectionResult>();

            foreach (var deletedRecord in deletedRecordsList)
            {
                deletedRecordsBatch.Add(deletedRecord);
                diffyCacheSummary.AddDeleted();

                if (deletedRecordsBatch.Count() >= AppNetworkBatchSize)
                {
                    var appnetworkResults = await WriteToAppNetworkAndGetResultsAsync(deletedRecordsBatch, pointer, errorList, changeDetector, false);
                    appnetworkSummary.Add(appnetworkResults);

                    deletedRecordsBatch.Clear();
                }



            }

            if (deletedRecordsBatch.Any())
            {
                var appnetworkResults = await WriteToAppNetworkAndGetResultsAsync(deletedRecordsBatch, pointer, errorList, changeDetector, false);
                appnetworkSummary.Add(appnetworkResults);
            }



            //delete from diffycache the records that were deleted in app network
            if (changeDetector is SqliteObjectChangeDetectorV2 sqliteChangeDetector)
            {
                foreach (var record in deletedRecordsList.Where(r => _deletesAcceptedByAppNetwork.Contains(r)))
                {
                    await Dapper.SqlMapper.ExecuteAsync(
                        sqliteChangeDetector.Connection, "DELETE FROM ObjectHashesV2 WHERE ObjectIdentifier = @id", new { id = record.UniqueValue }
                    );
                }
            }

            return (diffyCacheSummary, appnetworkSummary);
        }

        private QueuedActionHandlerOutcome GetFailedOutcome(string code, string text, string userDefinedCode = "", string source = "")
        {
            var failureResponse = new FailureOutput()
            {
                code = code,
                user_defined_code = userDefinedCode
            };

            failureResponse.Errors = new List<ActionError>
            {
                new ActionError
                    {
                        Text = text,
                        Source = source.Split(',').ToList()
                    }
            };


            return QueuedActionHandlerOutcome.Failed(failureResponse);
        }

        private IEnumerable<SyncOperation> ConvertToSyncOperations(IEnumerable<ChangeDetectionResult> changeDetectionResults)
        {
            SyncOperation ConvertToSyncOperation(ChangeDetectionResult result)
            {
                switch (result.Type)
                {
                    case ChangeDetectionResultType.Created:
                    case ChangeDetectionResultType.Updated:
                        return new SyncOperation(
                            operation: "upsert",
                            key: null,
                            result.Object);
                    case ChangeDetectionResultType.Deleted:
                        return new SyncOperation(
                            operation: "delete",
                            result.UniqueValue,
                            null);
                    case ChangeDetectionResultType.Unchanged:
                    default:
                        return null;
                }
            }

            return changeDetectionResults
                .Select(ConvertToSyncOperation)
                .Where(s => s != null);
        }

        private async Task<(IList<ChangeDetectionResult>, IList<ChangeDetectionResult>, IList<ChangeDetectionResult>, IList<ActionError>)> GetSuccessAndFailuredRecords(HttpResponseMessage response, IList<ChangeDetectionResult> changeDetectionResults)
        {
            var successfulRecords = new List<ChangeDetectionResult>();
            var failedRecords = new List<ChangeDetectionResult>();
            var unchangedRecords = new List<ChangeDetectionResult>();

            var errors = new List<ActionError>();

            var responseList = JArray.Parse(await response.Content.ReadAsStringAsync());

            foreach (var obj in responseList)
            {
                var index = responseList.IndexOf(obj);
                var requestedChange = changeDetectionResults.ElementAt(index);

                if (obj?[key: "status"].ToString() == "Failed")
                {
                    var log = $"Failed to write object to cache: {obj[key: "error"]}";
                    _logger.Error(log);
                    errors.Add(new ActionError { Text = log });
                    failedRecords.Add(requestedChange);
                    continue;
                }

                if (obj?.Value<bool>(key: "cacheChangeOccurred") == true)
                {
                    successfulRecords.Add(requestedChange);
                    continue;
                }

                unchangedRecords.Add(requestedChange);
            }

            return (successfulRecords, failedRecords, unchangedRecords, errors);
        }

        protected abstract IEqualityComparer<IRefreshCacheKey> GetComparer();

        protected abstract string GetDiffCacheKey(IRefreshCacheKey o);

        protected abstract IEnumerable<IRefreshCacheKey> GetKeyFields(IEnumerable<JObject> data);

        private class SyncOperation
        {
            public SyncOperation(string operation, string key, object data)
            {
                Operation = operation ?? throw new System.ArgumentNullException(nameof(operation));
                if (string.IsNullOrWhiteSpace(operation)) throw new System.ArgumentException($"Value cannot be null or whitespace.", nameof(operation));

                Key = key;
                Data = data;
            }

            [JsonProperty("operation")]
            public string Operation { get; }
            [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
            public string Key { get; }
            [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
            public object Data { get; }
        }
    }
}
