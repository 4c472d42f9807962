/*
 * Runs a batch action by splitting its input into single items, passing each one to a single-item
 * handler of type T, and collecting per-item successes and failures into one response. When the
 * input asks for it, the cache changes returned by successful items are turned into upsert
 * SyncOperations and merged by object path key. They are then sent to the AppNetwork data cache as
 * chunked PUT requests with streamed JSON bodies. The handler is resolved fresh on each call, and
 * items run one after another. Cache posting happens only after every item has been handled, and
 * its failures are logged without changing the returned outcome.
 */
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using static ChangeAndDeletionTooling.IChangeDetector;

namespace Velrilin.Attachments.Spectrum.Shared
{
    /// <summary>
    /// T must also implement IQueuedActionHandler; otherwise the cast in GetHandler throws and the
    /// action ends as a Bad Request failure.
    /// </summary>
    public class ManyActionHandler<T> : SpectrumActionHandlerBase where T : SpectrumActionHandlerBase
    {
        /// <summary>
        /// Passed to Batch when splitting each key's operations; each resulting chunk becomes one
        /// PUT request.
        /// </summary>
        public const int AppNetworkBatchSize = 100;
        private readonly IHttpClientFactory _httpClientFactory;
        public readonly IServiceJobContext _jobContext;
        public readonly ILogger _logger;
        private readonly IOrganizationContext _organizationContext;

        /// <summary>
        /// Reassigned on every InternalHandleQueuedActionAsync call, so it holds the handler of the
        /// most recent batch.
        /// </summary>
        public IQueuedActionHandler _handler { get; set; }

        public ManyActionHandler(ILogger logger, 
            SpectrumSystemConfig spectrumSystemConfig,
            IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig,
            IHttpClientFactory httpClientFactory,
            IServiceJobContext jobContext,
            IOrganizationContext organizationContext)
            : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _httpClientFactory = httpClientFactory;
            _jobContext = jobContext;
            _logger = logger;
            _organizationContext = organizationContext;            
        }

        /// <summary>
        /// Registers T in a child of the job's lifetime scope, so T need not be registered in the
        /// job's own scope, and resolves it with the job's other services available for its
        /// constructor; the child scope is disposed when this returns.
        /// </summary>
        private IQueuedActionHandler GetHandler()
        {
            using (var scopedContainer = _jobContext.GetLifetimeScope().BeginLifetimeScope(c =>
               {
                   c.RegisterType(typeof(T)).AsSelf();
               }
            ))
            {
                return (IQueuedActionHandler)scopedContainer.Resolve(typeof(T));
            }
        }

        // convert the many input structure to the single structure and call the handler, which should
        // be of a type that only supports single operations on the particular interface code and version.
        protected async override Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                _handler = GetHandler();
                // Expected input is an items array whose entries each carry a data object, plus an
                // optional boolean postCacheChanges; parse errors or a missing items array throw
                // and end in the Bad Request outcome below.
                var jsonObject = JObject.Parse(actionInstance.InputJson);
                bool postCacheChanges = jsonObject?["postCacheChanges"]?.Value<bool>() ?? false;
                // Accumulates operations from all items, keyed by the object path key of the cache
                // changes; it stays null when posting is off and is only touched under the same
                // flag.
                var postCacheChangesData = postCacheChanges ? new Dictionary<string, List<SyncOperation>>() : null;

                var actionHandlerResponse = new ActionManyHandlerResponse();
                // Items run sequentially and each result is recorded under its array index i, so
                // the response lines up with input order; an exception from any item aborts the
                // whole batch.
                for(int i = 0; i<jsonObject["items"].Count(); i++)
                {
                    // Only the item's data object is passed on, wrapped in a new action instance
                    // built from the original one.
                    var inputContainerOnlyData = actionInstance.CreateActionInstanceFromManyInput(JsonConvert.SerializeObject(jsonObject["items"][i]["data"]));

                    var singleOutcome = await _handler.HandleQueuedActionAsync(inputContainerOnlyData, cancellationToken);

                    if(singleOutcome.Type == QueuedActionHandlerOutcomeType.Successful)
                    {
                        string message = string.Empty;
                        if(postCacheChanges)
                        {
                            // Cache changes are only collected from successful items.
                            var typedCacheChanges = GetTypedCacheChanges(singleOutcome.CacheChanges);
                            if(typedCacheChanges == null)
                            {
                                // The item still counts as a success; the message is attached to
                                // its result instead of failing it.
                                message = "Error: Unknown how to handle cache changes, nothing will be cached.";
                                this.Logger.Error(message);
                            }
                            else
                            {
                                foreach(var entry in typedCacheChanges)
                                {
                                    if(postCacheChangesData.ContainsKey(entry.Key))
                                    {
                                        postCacheChangesData[entry.Key].AddRange(entry.Value);
                                    }
                                    else
                                    {
                                        // The first occurrence of a key copies the operations into
                                        // a new list, so later AddRange calls grow this list
                                        // rather than the handler's own collection.
                                        postCacheChangesData[entry.Key] = entry.Value.ToList();
                                    }
                                }
                            }
                        }
                        actionHandlerResponse.AddSuccess(i, singleOutcome.Data, message);
                    }
                    else
                    {
                        // A failed item carries the single handler's outcome data and does not
                        // stop the remaining items.
                        actionHandlerResponse.AddFailure(i, singleOutcome.Data);
                    }
                }

                if(postCacheChanges)
                {
                    // Posting errors are only logged; the batch still returns Successful with
                    // every per-item result.
                    try
                    {
                        await PostCacheChanges(postCacheChangesData);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error($"Posting cache changes to AppNetwork failed: {ex.Message}");
                    }
                }

                return QueuedActionHandlerOutcome.Successful(actionHandlerResponse);
            }
            catch (Exception ex)
            {               
                // Reached on parse errors, handler resolution errors or an exception from any
                // item; per-item results gathered so far are discarded.
                return QueuedActionHandlerOutcomeUtils.GetFailedOutcome("Bad Request", ex.Message);
            }
        }

        /// <summary>
        /// Sends each key's operations to the data cache chunk by chunk and logs one
        /// success/failure summary per key; keys are expected as slash-separated paths with at
        /// least four segments.
        /// </summary>
        private async Task PostCacheChanges(IDictionary<string, List<SyncOperation>> cacheChangesSync)
        {
            HttpClient appNetworkClient = _httpClientFactory.CreateAppNetworkClient();
            int counter = 0;
            foreach (var objectSync in cacheChangesSync)
            {
                var successful = 0;
                var failed = 0;
                foreach(var chunk in objectSync.Value.Batch(AppNetworkBatchSize))
                {
                    var objectSyncKey = objectSync.Key.Split('/');
                    // The key is checked inside the chunk loop, so a malformed key logs this error
                    // once per chunk and nothing is sent for it.
                    if(objectSyncKey.Length < 4)
                    {
                        Logger.Error("Data object URL could not be created: URL must follow Pointer format.");
                    }
                    else
                    {
                        // Segment 2 is skipped and anything after the fourth segment is dropped:
                        // key a/b/c/d gives spectrum/a/b/d.
                        DataObjectPath path = new DataObjectPath(
                            $"spectrum/{objectSyncKey[0]}/{objectSyncKey[1]}/{objectSyncKey[3]}"
                        );
                        counter += 1;
                        var response = await UpsertToDataCache(appNetworkClient, path, chunk, OperationOrigin.InternalPlatform);
                        // Only a success status is parsed for per-record results; any other status
                        // logs the body and adds nothing to either count.
                        if(response.IsSuccessStatusCode)
                        {
                            var (success, fail) = await GetSuccessAndFailuredRecords(response);
                            successful += success; failed += fail;
                        }
                        else
                        {
                            var content = response.Content == null ? "(no content returned)" : await response.Content.ReadAsStringAsync();
                            var error = $"A critical error was encountered when writing objects to AppNetwork. Status code: {response.StatusCode}, content: {content}";
                            Logger.Error(error);
                        }
                    }
                }

                // Logged for every key, even when no chunk was sent.
                var results = $"App Network sync summary for {objectSync.Key}:\"\n" +
                    $"Updates: {successful} successful, {failed} failed\n";
                Logger.Info(results);
            }
        }

        /// <summary>
        /// Reads the body as a JSON array of per-record results: an item whose status equals Failed
        /// in any letter case is logged with its keys and error and counted as failed, and every
        /// other item counts as successful. An item without a status property throws, which ends
        /// the whole post and is logged in InternalHandleQueuedActionAsync.
        /// </summary>
        private async Task<(int success, int fail)> GetSuccessAndFailuredRecords(HttpResponseMessage response)
        {
            var success = 0;
            var fail = 0;
            var resultPayload = JArray.Parse(await response.Content.ReadAsStringAsync());
            foreach (JToken resultItem in resultPayload)
            {
                var index = resultPayload.IndexOf(resultItem);

                //Anytime a failed result comes back from AppNetwork, we log it and increment the failure count.
                if (resultItem["status"].ToString().Equals("Failed", StringComparison.OrdinalIgnoreCase))
                {
                    Logger.Error($"Failed to update object ({resultItem.SelectToken("keys")?.ToString(Formatting.None) ?? "null"}) to cache: {resultItem["error"]}");
                    ++fail;
                }
                else
                {
                    ++success;
                }
            }
            return (success, fail);
        }

        /// <summary>
        /// Wraps each entry in a one-entry dictionary so ToAppNetworkInput's dictionary branch
        /// turns its CacheChange list into upserts keyed by each change's own Key.
        /// </summary>
        private IDictionary<string, IEnumerable<SyncOperation>> GetTypedCacheChangesFromDictionay(IDictionary<string, List<CacheChange>> resultsFromHandler)
        {
            var cacheChangesSync = new Dictionary<string, IEnumerable<SyncOperation>>();
            foreach(var sync in resultsFromHandler)
            {
                cacheChangesSync.Add(sync.Key, ToAppNetworkInput(new Dictionary<string, List<CacheChange>> { {  sync.Key, sync.Value } }));
            }
            return cacheChangesSync;
        }

        /// <summary>
        /// Enumerating a JObject yields property name/value pairs, which ToAppNetworkInput's pair
        /// branch handles; each property value must be a JSON array of objects, or the casts there
        /// throw.
        /// </summary>
        private IDictionary<string, IEnumerable<SyncOperation>> GetTypedCacheChangesFromJObject(JObject resultsFromHandler)
        {
            var cacheChangesSync = new Dictionary<string, IEnumerable<SyncOperation>>();
            foreach (var sync in resultsFromHandler)
            {
                cacheChangesSync.Add(sync.Key, ToAppNetworkInput(sync));
            }
            return cacheChangesSync;
        }

        /// <summary>
        /// Accepts handler cache changes in three shapes: a typed dictionary, a JObject, or any
        /// other object, which is first converted with JObject.FromObject. Only a null value
        /// reaches the error log and returns null, and the caller then reports that as a message on
        /// the item.
        /// </summary>
        private IDictionary<string, IEnumerable<SyncOperation>> GetTypedCacheChanges(object cacheChanges) 
        {

            if (cacheChanges is IDictionary<string, List<CacheChange>> dictCacheChanges)
            {
                return GetTypedCacheChangesFromDictionay(dictCacheChanges);
            }
            if (cacheChanges is JObject jObjCacheChanges)
            {
                return GetTypedCacheChangesFromJObject(jObjCacheChanges );
            }

            if (cacheChanges is object obj) 
            { 
                return GetTypedCacheChangesFromJObject(JObject.FromObject(obj));
            }

            Logger.Error("Unknown handle CacheChanges type, nothing will be cached.");
            return null;
        }

        /// <summary>
        /// A dictionary yields one operation per CacheChange, carrying that change's Key and Data.
        /// A JObject property yields one per array element, each keyed with the property name.
        /// Anything else yields an empty list.
        /// </summary>
        private IEnumerable<SyncOperation> ToAppNetworkInput(object item)
        {
            if(item is Dictionary<string, List<CacheChange>> cacheDictionary)
            {
                return cacheDictionary.Values.SelectMany(xi => xi, (_, x) => new SyncOperation(operation: "upsert", x.Key, x.Data));
            }
            else if(item is KeyValuePair<string, JToken> jvaluePair)
            {
                return ((JArray)jvaluePair.Value).Select(x => new SyncOperation("upsert", jvaluePair.Key, (JObject)x));
            }
            
            return new List<SyncOperation>();
        }

        /// <summary>
        /// PUTs dataToPush as a JSON array to the AppNetwork subscriber cache sync endpoint for the
        /// organization and for the path's partner system, interface, version and data object;
        /// origin is sent as its integer, so InternalPlatform gives origin=2.
        /// </summary>
        protected async Task<HttpResponseMessage> UpsertToDataCache(
            HttpClient client, 
            DataObjectPath dataObjectPointer,
            IEnumerable<object> dataToPush,
            OperationOrigin origin = OperationOrigin.PartnerApp)
        {                        
            var systemInterfaceCode = dataObjectPointer.SystemInterfaceCode;
            var requestUri = $"appnetwork/subscribers/{_organizationContext.GetOrganization().UrlPart}/" +
                $"{dataObjectPointer.PartnerSystemCode}/{systemInterfaceCode}" +
                string.Format("/{0}", dataObjectPointer.SystemInterfaceVersion) +
                string.Format("/data/{0}/cache/sync?origin={1}", dataObjectPointer.DataObjectCode, (int)origin);

            // The body is written while the request is sent, so dataToPush is enumerated at that
            // point; disposing the writers closes the stream, which ends the content.
            var content = new PushStreamContent((stream, httpContent, context) =>
            {
                using (var sw = new System.IO.StreamWriter(stream))
                {
                    using (var jsonTextWriter = new JsonTextWriter(sw))
                    {
                        // Each item is serialized on its own and written raw, with a comma before
                        // every item but the first, so two operations give [{...},{...}].
                        var seperator = false;
                        jsonTextWriter.WriteStartArray();
                        foreach (var item in dataToPush)
                        {
                            if (seperator)
                            {
                                jsonTextWriter.WriteRaw(",");
                            }
                            else
                            {
                                seperator = true;
                            }

                            jsonTextWriter.WriteRaw(JsonConvert.SerializeObject(item));
                        }
                        jsonTextWriter.WriteEndArray();
                    }
                }
            }, "application/json");
            return await client.PutAsync(requestUri, content)
                .ConfigureAwait(false);
        }
        /// <summary>
        /// Goes into the request query string as its integer value, not its name.
        /// </summary>
        public enum OperationOrigin
        {
            PartnerApp = 1,
            InternalPlatform = 2
        }
    }
}
