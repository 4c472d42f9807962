/*
 * Pushes created and updated records from a JSON array to a subscriber's object cache over HTTP in
 * batches, and tells the change detector which records the cache accepted. RunCache gets a change
 * detector keyed by the endpoint path, buffers Created and Updated results, and flushes every 100
 * through WriteToAppNetworkAndGetResultsAsync. That method turns the results into "upsert"
 * operations, streams them as one JSON array in a PUT, and matches the response array back to the
 * batch by position. Success counts and errors build up in instance state across batches and are
 * only logged, and the detector is committed once after all batches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Http;
using ChangeAndDeletionTooling;
using ChangeDetectionResult = ChangeAndDeletionTooling.ChangeDetectionResult;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.dm.v2.attachment_files.cache_file
{
    /// <summary>
    /// The success counter and error list are instance fields that are never reset, so repeated
    /// RunCache calls on one instance add to the same totals.
    /// </summary>
    public class CacheFileService
    {
        /// <summary>
        /// One element of the sync request body; with NullValueHandling.Ignore a null key or data
        /// is left out, so an upsert serializes as {"operation":"upsert","data":{...}}.
        /// </summary>
        private class SyncOperation
        {
            public SyncOperation(string operation, string key, object data)
            {
                // The null check runs first so a null gets ArgumentNullException; empty or
                // whitespace text then gets ArgumentException.
                Operation = operation ?? throw new ArgumentNullException(nameof(operation));
                if (string.IsNullOrWhiteSpace(operation)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(operation));

                Key = key;
                Data = data;
            }

            [JsonProperty("operation")] public string Operation { get; }

            [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
            public string Key { get; }

            [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
            public object Data { get; }
        }

        /// <summary>
        /// Maximum number of change results per PUT; RunCache flushes as soon as the buffer reaches
        /// exactly this count.
        /// </summary>
        private const int _appNetworkBatchSize = 100;
        private readonly string _subscriberUrlPart;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly HttpClient _httpClient;
        private readonly string _objectCacheEndpoint;
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        private readonly ILogger _logger;
        private readonly DataObjectPath _pointer;

        /// <summary>
        /// Sum over all accepted batches, used only in the final log line.
        /// </summary>
        private int SuccessfullInsertsToCache { get; set; }
        private readonly List<ActionError> _errorList = new List<ActionError>();

        public CacheFileService(
            IHttpClientFactory httpClientFactory,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            ILogger logger,
            string subscriberUrlPart,
            string objectCacheEndpoint
        )
        {
            _subscriberUrlPart = subscriberUrlPart;
            _httpClientFactory = httpClientFactory;
            // The client is created once here and reused for every batch this instance sends.
            _httpClient = _httpClientFactory.CreateAppNetworkClient();
            _objectCacheEndpoint = objectCacheEndpoint;
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            _logger = logger;
            // The endpoint string is parsed once; its parts supply both the change detector key
            // and the segments of the request URI.
            _pointer = new DataObjectPath(_objectCacheEndpoint);
        }

        public async Task RunCache(JArray data)
        {
            // The detector is disposed at the end of RunCache, after CommitAsync.
            using var changeDetector = _dataObjectChangeDetectorProvider.ProvideChangeDetector(_pointer.ToString());
            var record = changeDetector.DetectChanges(data);

            var buffer = new List<ChangeDetectionResult>();

            // Result types other than Created and Updated are never buffered, so they are not sent
            // to the cache.
            foreach (var result in record)
            {
                if (result.Type == ChangeDetectionResultType.Created ||
                    result.Type == ChangeDetectionResultType.Updated)
                {
                    buffer.Add(result);
                }

                // Checked after every result, so with 250 created records the loop sends batches
                // of 100 and 100 and the trailing 50 go out below.
                if (buffer.Count == _appNetworkBatchSize)
                {
                    await WriteToAppNetworkAndGetResultsAsync(changeDetector, buffer);
                    buffer.Clear();
                }
            }

            if (buffer.Any())
            {
                await WriteToAppNetworkAndGetResultsAsync(changeDetector, buffer);
            }

            // Commit runs even if some batches failed; only results passed to
            // MarkChangeDetectedResultAsAcceptedAsync were marked accepted.
            await changeDetector.CommitAsync();

            _logger.Info(
                $"Finished writing <{_pointer}> objects to the data cache. {SuccessfullInsertsToCache} records successfully upserted " +
                $"and {_errorList.Count()} failed.");

            // Failures do not throw; the caller sees them only through the log.
            if (_errorList.Count > 0)
            {
                string message = $"Error posting some records to the vista/dm/2/attachment_files endpoint.";
                _logger.Warn(message);
            }
        }

        private async Task WriteToAppNetworkAndGetResultsAsync(
            IObjectChangeDetector changeDetector,
            IList<ChangeDetectionResult> objects)
        {
            var dataToPush = ConvertToSyncOperations(objects);

            HttpResponseMessage response = await UpsertToDataCache(dataToPush);

            // Only status 200 counts as success; any other status, including other 2xx codes, adds
            // one error for the whole batch and none of its records is marked accepted.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                // Records whose response entries report "Failed" are left out of successful, so
                // they are not marked accepted.
                var (successful, refreshErrors) = await GetSuccessAndFailuredRecords(response, objects);

                await changeDetector.MarkChangeDetectedResultAsAcceptedAsync(successful);

                SuccessfullInsertsToCache += successful.Count(s =>
                    s.Type == ChangeDetectionResultType.Created || s.Type == ChangeDetectionResultType.Updated);
                _errorList.AddRange(refreshErrors);
            }
            else
            {
                // The message carries the status and body text; with no content the placeholder is
                // used.
                var content = response.Content == null
                    ? "(no content returned)"
                    : await response.Content.ReadAsStringAsync();
                var message =
                    $"A critical error was encountered when writing objects to AppNetwork. Status code: {response.StatusCode}, content: {content}";

                _logger.Warn(message);
                _errorList.Add(new ActionError
                {
                    Text = message
                });
            }
        }

        /// <summary>
        /// Every result becomes an upsert carrying the changed object with no key. Select is lazy,
        /// so the objects are only serialized when the request body is streamed.
        /// </summary>
        private IEnumerable<SyncOperation> ConvertToSyncOperations(
            IEnumerable<ChangeDetectionResult> changeDetectionResults)
        {
            return changeDetectionResults.Select(result =>
                new SyncOperation(operation: "upsert", key: null, data: result.Object));
        }

        private async Task<HttpResponseMessage> UpsertToDataCache(IEnumerable<SyncOperation> dataToPush)
        {
            var version = _pointer.DataObjectCode;

            // Example: with subscriber part "s1", pointer parts P, S, V and code D, the URI is
            // appnetwork/subscribers/s1/P/S/V/data/D/cache/sync, resolved against the client's
            // base address.
            var requestUri = $"appnetwork/subscribers/{_subscriberUrlPart}/" +
                             $"{_pointer.PartnerSystemCode}/{_pointer.SystemInterfaceCode}/{_pointer.SystemInterfaceVersion}/data/" +
                             $"{version}/cache/sync";

            // The callback runs while the request is being sent, writing the array straight to the
            // request stream instead of building the body in memory first.
            var content = new PushStreamContent((stream, content, context) =>
                {
                    // Disposing the writers at the end of the callback closes the stream, which is
                    // what ends the pushed content.
                    using var writer = new StreamWriter(stream);
                    using var jsonWriter = new JsonTextWriter(writer);

                    var shouldAddComma = false;

                    jsonWriter.WriteStartArray();
                    foreach (var item in dataToPush)
                    {
                        // WriteRaw does not update the writer's array state, so separators between
                        // raw items are written by hand; the first item gets none.
                        if (shouldAddComma)
                        {
                            jsonWriter.WriteRaw(",");
                        }
                        else
                        {
                            shouldAddComma = true;
                        }

                        jsonWriter.WriteRaw(JsonConvert.SerializeObject(item));
                    }

                    jsonWriter.WriteEndArray();
                },
                "application/json");

            return await _httpClient.PutAsync(requestUri, content);
        }

        /// <summary>
        /// Pairs the response array with the batch by index: entry n describes the nth object sent,
        /// so this relies on the cache answering in request order with no more entries than were
        /// sent.
        /// </summary>
        private async Task<(IList<ChangeDetectionResult> successfulRecords, IList<ActionError> errors)>
            GetSuccessAndFailuredRecords(HttpResponseMessage response,
                IList<ChangeDetectionResult> changeDetectionResults)
        {
            var successfulRecords = new List<ChangeDetectionResult>();
            var errors = new List<ActionError>();

            var results = JArray.Parse(await response.Content.ReadAsStringAsync());

            foreach (var result in results)
            {
                // Each token is looked up by reference in its own array, so the index is its
                // position.
                var index = results.IndexOf(result);
                var changeDetectionResult = changeDetectionResults.ElementAt(index);
                // Any entry whose status is not exactly "Failed", including one with no status,
                // counts as successful. The error text carries the returned error but not which
                // object failed.
                if (result?["status"]?.ToString() == "Failed")
                {
                    var message = $"Failed to write object to cache: {result["error"]}";
                    errors.Add(new ActionError
                    {
                        Text = message
                    });
                }
                else
                {
                    successfulRecords.Add(changeDetectionResult);
                }
            }

            return (successfulRecords, errors);
        }
    }
}
