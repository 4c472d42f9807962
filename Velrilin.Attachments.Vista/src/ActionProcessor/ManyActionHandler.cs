/*
 * Runs one inner action handler of type T over each entry of a batched JSON input and gathers the
 * per-item results into one response. HandleQueuedActionAsync resolves T from a child scope of the
 * job's container. It turns each item's "data" into its own action instance and records success or
 * failure by item index. When the input asks for it, the cache changes that successful items
 * return become upsert sync operations, merged by object key and sent to AppNetwork in batches
 * after all items finish. Any exception during the run turns the whole call into a "Bad Request"
 * failure.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ActionProcessorUtil;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    public class ManyActionHandler<T> : ActionHandlerBase where T : ActionHandlerBase
    {
        /// <summary>
        /// Most sync operations sent in one upsert call; 250 operations for one key go out as
        /// batches of 100, 100 and 50.
        /// </summary>
        public const int AppNetworkBatchSize = 100;

        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Set afresh on each HandleQueuedActionAsync call from GetHandler.
        /// </summary>
        public IQueuedActionHandler _handler { get; set; }
        public IServiceJobContext _jobContext { get; set; }
        public ILogger _logger;


        public ManyActionHandler(ViewpointSystemConfig systemConfig,
                                 ILogger logger,
                                 IOrganizationContext organizationContext,
                                 IHttpClientFactory httpClientFactory,
                                 IServiceJobContext jobContext,
                                 QueuedActionHandlerConfig config)
            : base(systemConfig, logger, organizationContext)
        {
            _httpClientFactory = httpClientFactory;
            _jobContext = jobContext;
            _logger = logger;
        }
        /// <summary>
        /// Registers T in a child scope of the job's lifetime scope, so it resolves even when the
        /// parent container lacks it, then casts it to IQueuedActionHandler; a T that does not
        /// implement that interface throws InvalidCastException.
        /// </summary>
        private IQueuedActionHandler GetHandler()
        {
            using (var lifetimeScope = _jobContext.GetLifetimeScope().BeginLifetimeScope(c =>
            {
                c.RegisterType<T>().AsSelf();
            }))
            {
                return (IQueuedActionHandler)lifetimeScope.Resolve(typeof(T));
            }
        }

        /// <summary>
        /// The outcome is Successful whenever the loop completes, even if every item failed,
        /// because per-item failures live only in the response. An exception from any item ends the
        /// run, and cache changes gathered from earlier items are then not posted.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                _handler = GetHandler();

                var jsonObj = JObject.Parse(actionInstance.InputJson);
                // A missing flag means false; a non-boolean value throws and ends in the catch
                // below.
                var postByAndUpdateCache = jsonObj?["postCacheChanges"]?.Value<bool>() ?? false;

                // Keyed by object path; it stays null when caching is off and is only touched
                // under the same flag.
                var newCacheChanges = postByAndUpdateCache ? new Dictionary<string, List<SyncOperation>>() : null;
                var response = new ActionManyHandlerResponse();

                // A missing "items" array makes Count() throw, which reports the whole call as
                // failed. The loop index is the identifier each result gets in the response.
                for (int index = 0; index < jsonObj["items"].Count(); index++)
                {
                    // Each item's "data" is serialized back to a JSON string, so the inner handler
                    // receives it as its own input.
                    var ai = actionInstance.CreateActionInstanceFromManyInput(JsonConvert.SerializeObject(jsonObj["items"][index]["data"]));

                    var queuedActionOutcome = await _handler.HandleQueuedActionAsync(ai, cancellationToken);

                    if (queuedActionOutcome.Type == QueuedActionHandlerOutcomeType.Successful)
                    {
                        var logMsg = String.Empty;
                        if (postByAndUpdateCache)
                        {
                            // Returns null only when the item reported no cache changes; the item
                            // is still recorded as a success, carrying the error message.
                            var res = GetTypedCacheChanges(queuedActionOutcome.CacheChanges);
                            if (res == null)
                            {
                                logMsg = "Error: Unknown how to handle cache changes, nothing will be cached.";
                                Logger.Error(logMsg);
                            }
                            else
                            {

                                foreach (var item in res)
                                {
                                    // Merges changes for the same key across items: two items
                                    // yielding 2 and 3 operations for one key leave a list of 5.
                                    // ToList materializes the lazy sequence, so later AddRange
                                    // calls extend a concrete list.
                                    if (newCacheChanges.ContainsKey(item.Key))
                                    {
                                        newCacheChanges[item.Key].AddRange(item.Value);
                                    }
                                    else
                                    {
                                        newCacheChanges[item.Key] = item.Value.ToList();
                                    }
                                }
                            }

                        }
                        response.AddSuccess(index, queuedActionOutcome.Data, logMsg);
                        continue;
                    }

                    response.AddFailure(index, queuedActionOutcome.Data);
                }

                // Posting happens once after all items, so operations for one key from many items
                // share batches.
                if (postByAndUpdateCache)
                {
                    await PostCacheChanges(newCacheChanges);
                }
                return QueuedActionHandlerOutcome.Successful(response);
                
            }
            catch (Exception ex)
            {
                return ActionFailed(ex.Message, ex.StackTrace, "Bad Request");
            }
        }

        /// <summary>
        /// For each object key, sends its operations in batches and logs one summary with summed
        /// successful and failed record counts. Batches whose HTTP call fails are logged with
        /// status and body but counted in neither total.
        /// </summary>
        private async Task PostCacheChanges(IDictionary<string, List<SyncOperation>> cacheChangesSync)
        {
            var appNetworkClient = _httpClientFactory.CreateAppNetworkClient();

            int counter = 0;
            foreach (var objectSync in cacheChangesSync)
            {
                int successful = 0;
                int failed = 0;
                foreach (var changes in objectSync.Value.Batch(AppNetworkBatchSize))
                {
                    // Keys need at least four slash-separated segments, and the third is dropped,
                    // so "a/b/c/d" becomes "vista/a/b/d". A shorter key is rejected again for each
                    // batch, so nothing for it is sent.
                    var details = objectSync.Key.Split('/');
                    if (details.Length < 4)
                    {
                        Logger.Error("Data object URL could not be created: URL must follow Pointer format.");
                        continue;
                    }
                    var type = new DataObjectPath($"vista/{details[0]}/{details[1]}/{details[3]}");
                    counter++;
                    var response = await UpsertToDataCache(appNetworkClient, type, changes, OperationOrigin.InternalPlatform);
                    if (response.IsSuccessStatusCode)
                    {
                        var (onetSuccessful, oneFailed) = await GetSuccessAndFailuredRecords(response);
                        successful += onetSuccessful;
                        failed += oneFailed;
                        continue;
                    }

                    var message = $"A critical error was encountered when writing objects to AppNetwork. Status code: {response.StatusCode}, content: {(response.Content == null ? "(no content returned)" : await response.Content.ReadAsStringAsync())}";
                    Logger.Error(message);
                }

                var logMsg = $"App Network sync summary for {objectSync.Key}:" +
                        "\"\n" + $"Updates: {successful} successful, {failed} failed\n";
                Logger.Info(logMsg);
            }
        }

        /// <summary>
        /// Counts records in one successful upsert response; PostCacheChanges adds them into the
        /// key's totals. Failed records are logged with their keys in compact JSON and their error
        /// field.
        /// </summary>
        async Task<(int successful, int failed)> GetSuccessAndFailuredRecords(System.Net.Http.HttpResponseMessage response)
        {
            var succcessRec = 0;
            var failedRec = 0;
            // The body must be a JSON array of objects. Any status other than "Failed"
            // (ignoring case), including a missing one, counts as a success.
            var jsonResponse = JArray.Parse(await response.Content.ReadAsStringAsync());
            foreach (var jobj in jsonResponse)
            {
                var diff = jsonResponse.IndexOf(jobj);
                if (jobj["status"]?.ToString().Equals("Failed", StringComparison.OrdinalIgnoreCase) == true)
                {
                    Logger.Error($"Failed to update object ({jobj.SelectToken("keys")?.ToString(Formatting.None) ?? "null"}) to cache: {jobj["error"]}");
                    failedRec++;
                }
                else
                {
                    succcessRec++;
                }

            }
            return (successful: succcessRec, failed: failedRec);
        }

        /// <summary>
        /// Each entry is wrapped in a single-entry Dictionary so the concrete Dictionary check in
        /// ToAppNetworkInput matches; the operations then carry each CacheChange's own Key and
        /// Data.
        /// </summary>
        private IDictionary<string, IEnumerable<SyncOperation>> GetTypedCacheChangesFromDictionay(IDictionary<string, List<CacheChange>> resultsFromHandler)
        {
            Dictionary<string, IEnumerable<SyncOperation>> newCacheChanges = new Dictionary<string, IEnumerable<SyncOperation>>();
            foreach (var item in resultsFromHandler)
            {
                var sync = new Dictionary<string, List<CacheChange>>
                {
                    { item.Key, item.Value }
                };
                newCacheChanges.Add(item.Key, ToAppNetworkInput(sync));
            }
            return newCacheChanges;
        }

        /// <summary>
        /// Each property must hold a JSON array of objects; every element becomes an upsert
        /// carrying the property name as its key, and any other value shape makes the casts throw.
        /// </summary>
        private IDictionary<string, IEnumerable<SyncOperation>> GetTypedCacheChangesFromJObject(JObject resultsFromHandler)
        {
            Dictionary<string, IEnumerable<SyncOperation>> newCacheChanges = new Dictionary<string, IEnumerable<SyncOperation>>();
            foreach (var item in resultsFromHandler)
            {
                newCacheChanges.Add(item.Key, ToAppNetworkInput(item));
            }
            return newCacheChanges;
        }
        /// <summary>
        /// Picks a conversion by the runtime type of the handler's cache changes. Any other
        /// non-null object is first serialized with JObject.FromObject, so its property names
        /// become keys. Null yields null after logging.
        /// </summary>
        private IDictionary<string, IEnumerable<SyncOperation>> GetTypedCacheChanges(object cacheChanges)
        {
            if (cacheChanges is IDictionary<string, List<CacheChange>> changes)
            {
                return GetTypedCacheChangesFromDictionay(changes);
            }
            if (cacheChanges is JObject jchanges)
            {
                return GetTypedCacheChangesFromJObject(jchanges);
            }
            if (cacheChanges != null)
            {
                return (GetTypedCacheChangesFromJObject(JObject.FromObject(cacheChanges)));
            }
            Logger.Error($"Unknown handle CacheChanges type, nothing will be cached.");
            return null;
        }
        private IEnumerable<SyncOperation> ToAppNetworkInput(object item)
        {
            if (item is Dictionary<string, List<CacheChange>> changes)
            {
                return changes.Values.SelectMany(xi => xi, (_, x) =>
                new SyncOperation("upsert", x.Key, x.Data));
            }
            else if (item is KeyValuePair<string, Newtonsoft.Json.Linq.JToken> json)
            {
                var arr = (JArray)json.Value;
                return arr.Select(x =>new SyncOperation("upsert", json.Key, (JObject)x));
            }
            // Any other input produces no operations.
            return new List<SyncOperation>();
        }

    }

}
