// Stand-in for the vendor's App Network API (appnetwork/...), worked out from its callers: the
// cache writers and refresh handlers (PUT .../cache/sync), the queued action handlers
// (QueuedActionHandlerApiService, -V2, -ByInstanceIdApiService: queued, dequeue, get, close),
// VelrilinNetworkApiClient (cache read, create, update; queue an action), HttpExtensions'
// AppNetworkUploadFile (files) and the readers that look a data object's Id up.
//
// The seed's collections that it serves and changes:
//   "dataObjects":  { "Id": 1, "Path": "sage300/gl/1/account_prefix_a",
//                     "Keys": [ { "UrlPart": "account_prefix_a", "Keys": "Account_Prefix_A", "IsPrimary": true } ] }
//                   A record's keys are "<UrlPart>/<its values of Keys, comma separated names>" for each
//                   key; a data object first written to is added without keys (its records then match
//                   by the key that an operation names, or by equal data).
//   "cacheRecords": { "id", "subscriberId", "dataObjectId", "dataObject", "keys", "modifiedUtc", "data" },
//                   the same records that the explorer (v1/cache_records) reads.
//   "actions":      { "Id": "<guid>", "SubscriberId": 1, "ActionPath": "sage300/eq/1/equipment/add",
//                     "Status": "Queued", "InputData": { ... } }, the same actions that v1/actions lists;
//                   closing one keeps its Status, OutputData and CacheChanges and applies the cache changes.
//   "uploadFiles":  the files posted to appnetwork/subscribers/{subscriber}/files.
// A subscriber is an organization, named by its UrlPart, Id or OrganizationName.
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public partial class Routes
    {
        /// <summary>App Network requests carry the application key; without it the answer is 401.</summary>
        private static Func<ApiRequest, ApiResponse> App(Func<ApiRequest, ApiResponse> handler) =>
            request => string.IsNullOrEmpty(request.Headers["X-Application-Key"])
                ? ApiResponse.Error(401, "The X-Application-Key header is missing.")
                : handler(request);

        private JObject Subscriber(string code) =>
            _store.Items("organizations").FirstOrDefault(o => Store.Same(o["UrlPart"], code) || Store.Same(o["Id"], code) || Store.Same(o["OrganizationName"], code));

        private static string DataObjectPath(ApiRequest request) =>
            $"{request["partner"]}/{request["systemInterface"]}/{request["version"]}/{request["dataObject"]}";

        /// <summary>The data object at the path; one that is written to for the first time is added.</summary>
        private JObject DataObject(string path, bool add)
        {
            var dataObject = _store.Items("dataObjects").FirstOrDefault(d => Store.Same(d["Path"], path));
            if (dataObject == null && add)
                dataObject = _store.Add("dataObjects", new JObject { ["Path"] = path, ["UrlPart"] = path.Split('/').Last(), ["Keys"] = new JArray() });
            return dataObject;
        }

        private IEnumerable<JObject> RecordsOf(JObject subscriber, JObject dataObject) =>
            _store.Items("cacheRecords").Where(r => Store.Same(r["subscriberId"], (string)subscriber["Id"]) && Store.Same(r["dataObjectId"], (string)dataObject["Id"]));

        /// <summary>The record's keys: the one an operation names, and one for each key of the data object that the data fills.</summary>
        private static List<string> KeysOf(JObject dataObject, JToken data, string key)
        {
            var keys = new List<string>();
            if (!string.IsNullOrEmpty(key))
                keys.Add(key);
            foreach (var definition in (dataObject["Keys"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var names = definition["Keys"] is JArray array ? array.Select(n => (string)n) : ((string)definition["Keys"] ?? "").Split(',').Select(n => n.Trim());
                var values = names.Select(n => (data as JObject)?[n]).ToList();
                if (values.Count > 0 && values.All(v => v != null && v.Type != JTokenType.Null))
                    keys.Add((string)definition["UrlPart"] + "/" + string.Join("/", values.Select(v => Uri.EscapeDataString(v.ToString()))));
            }

            return keys.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        private static JObject Result(string operation, JToken keys, bool changed, string error) => new JObject
        {
            ["operation"] = operation,
            ["status"] = error == null ? "Succeeded" : "Failed",
            ["keys"] = keys ?? new JArray(),
            ["cacheChangeOccurred"] = changed,
            ["error"] = error == null ? null : new JObject { ["message"] = error }
        };

        /// <summary>
        /// One cache operation: upsert (create or change), insert/create (only a new key), update
        /// (only a kept key) or delete. The record is found by its keys, or by equal data when it has
        /// none. An upsert of equal data changes nothing.
        /// </summary>
        private JObject Apply(JObject subscriber, JObject dataObject, string operation, string key, JToken data)
        {
            var keys = KeysOf(dataObject, data, key);
            var record = keys.Count > 0
                ? RecordsOf(subscriber, dataObject).FirstOrDefault(r => (r["keys"] ?? new JArray()).Any(k => keys.Any(x => Store.Same(k, x))))
                : RecordsOf(subscriber, dataObject).FirstOrDefault(r => data != null && JToken.DeepEquals(r["data"], data));
            var name = (operation ?? "").ToLowerInvariant();

            if (name == "delete")
            {
                if (record == null)
                    return Result(operation, new JArray(keys), false, $"No cached {dataObject["Path"]} record has the key {string.Join(", ", keys)}.");
                _store.Collection("cacheRecords").Remove(record);
                return Result(operation, record["keys"], true, null);
            }

            if (name != "upsert" && name != "insert" && name != "create" && name != "update")
                return Result(operation, new JArray(keys), false, $"Unknown operation '{operation}'.");
            if (data == null || data.Type == JTokenType.Null)
                return Result(operation, new JArray(keys), false, "The operation has no data.");
            if (record == null && name == "update")
                return Result(operation, new JArray(keys), false, $"No cached {dataObject["Path"]} record has the key {string.Join(", ", keys)}.");
            if (record != null && (name == "insert" || name == "create"))
                return Result(operation, record["keys"], false, $"A cached {dataObject["Path"]} record has the key {string.Join(", ", keys)} already.");

            if (record == null)
            {
                var id = Guid.NewGuid().ToString();
                record = new JObject
                {
                    ["id"] = id, ["subscriberId"] = subscriber["Id"], ["dataObjectId"] = dataObject["Id"], ["dataObject"] = dataObject["Path"],
                    ["keys"] = new JArray(new[] { "__velrilinId/" + id }.Concat(keys)), ["modifiedUtc"] = DateTime.UtcNow, ["data"] = data
                };
                _store.Collection("cacheRecords").Add(record);
                return Result(operation, record["keys"], true, null);
            }

            if (JToken.DeepEquals(record["data"], data))
                return Result(operation, record["keys"], false, null);

            record["data"] = data;
            record["modifiedUtc"] = DateTime.UtcNow;
            if (keys.Count > 0)
                record["keys"] = new JArray(new[] { "__velrilinId/" + record["id"] }.Concat(keys));
            return Result(operation, record["keys"], true, null);
        }

        private static readonly string[] OperationProperties = { "operation", "type", "key", "data" };

        /// <summary>
        /// Applies each item of the array in turn, an operation { operation (or type, as
        /// FileSystemDataReader names it), key, data } or else a record to upsert, and answers with
        /// an array of results in the same order.
        /// </summary>
        private ApiResponse CacheSync(ApiRequest request)
        {
            var subscriber = Subscriber(request["subscriber"]);
            if (subscriber == null)
                return ApiResponse.NotFound($"No subscriber {request["subscriber"]}.");
            if (!(request.Json is JArray items))
                return ApiResponse.Error(400, "The body must be a JSON array of records or operations.");

            var dataObject = DataObject(DataObjectPath(request), true);
            return ApiResponse.Ok(new JArray(items.Select(item =>
                item is JObject o && (o["operation"] ?? o["type"])?.Type == JTokenType.String && o.Properties().All(p => OperationProperties.Contains(p.Name))
                    ? Apply(subscriber, dataObject, (string)(o["operation"] ?? o["type"]), (string)o["key"], o["data"])
                    : Apply(subscriber, dataObject, "upsert", null, item))));
        }

        /// <summary>The data of the subscriber's records, limit (1000) at a time from the offset that continuationToken gives.</summary>
        private ApiResponse CacheList(ApiRequest request)
        {
            var subscriber = Subscriber(request["subscriber"]);
            var dataObject = DataObject(DataObjectPath(request), false);
            if (subscriber == null || dataObject == null)
                return ApiResponse.NotFound($"No cache of {DataObjectPath(request)} for {request["subscriber"]}.");

            var records = RecordsOf(subscriber, dataObject).ToList();
            int offset = int.TryParse(request.Query["continuationToken"], out int o) ? o : 0;
            int limit = int.TryParse(request.Query["limit"], out int l) && l > 0 ? l : 1000;
            string next = offset + limit < records.Count ? (offset + limit).ToString() : null;
            return ApiResponse.Ok(new JObject
            {
                ["Limit"] = limit,
                ["ContinuationToken"] = next,
                ["Next"] = next == null ? null : $"{request.Path}?limit={limit}&continuationToken={next}",
                ["Data"] = new JArray(records.Skip(offset).Take(limit).Select(r => r["data"]))
            });
        }

        private static ApiResponse BadRequest(JObject result) => new ApiResponse
        {
            Status = 400,
            Json = new JObject
            {
                ["Operation"] = result["operation"], ["Status"] = result["status"],
                ["Error"] = new JObject { ["message"] = result["error"]["message"], ["details"] = new JArray(result["keys"].Select(k => new JObject { ["target"] = k, ["message"] = result["error"]["message"] })) }
            }
        };

        /// <summary>Adds the body as a new record; answers its keys, or 400 when its key is taken.</summary>
        private ApiResponse CacheCreate(ApiRequest request)
        {
            var subscriber = Subscriber(request["subscriber"]);
            if (subscriber == null)
                return ApiResponse.NotFound($"No subscriber {request["subscriber"]}.");

            var result = Apply(subscriber, DataObject(DataObjectPath(request), true), "create", null, request.Json);
            return (string)result["status"] == "Failed" ? BadRequest(result) : ApiResponse.Ok(new JObject { ["keys"] = result["keys"] });
        }

        /// <summary>Replaces the data of the record whose keyName property, or else whose key, is the key.</summary>
        private ApiResponse CacheUpdate(ApiRequest request)
        {
            var subscriber = Subscriber(request["subscriber"]);
            var dataObject = DataObject(DataObjectPath(request), false);
            var key = request["key"];
            var keyName = request.Query["keyName"];
            var record = subscriber == null || dataObject == null ? null : RecordsOf(subscriber, dataObject).FirstOrDefault(r => keyName != null
                ? Store.Same(r["data"]?[keyName], key)
                : (r["keys"] ?? new JArray()).Any(k => Store.Same(k, key) || Store.Same(((string)k).Substring(((string)k).IndexOf('/') + 1), key)));
            if (record == null)
                return ApiResponse.NotFound($"No cached {DataObjectPath(request)} record of {request["subscriber"]} has the key {key}.");
            if (request.Json == null || request.Json.Type == JTokenType.Null)
                return BadRequest(Result("update", record["keys"], false, "The body has no data."));

            record["data"] = request.Json;
            record["modifiedUtc"] = DateTime.UtcNow;
            return ApiResponse.Ok(new JObject());
        }

        /// <summary>The data object's Id, for the explorer's cache_records queries.</summary>
        private ApiResponse DataObjectByPath(ApiRequest request)
        {
            var dataObject = DataObject(DataObjectPath(request), false);
            return dataObject == null ? ApiResponse.NotFound($"No data object {DataObjectPath(request)}.") : ApiResponse.Ok(dataObject);
        }

        /// <summary>Queues the body as the input of the action; answers its Id.</summary>
        private ApiResponse QueueAction(ApiRequest request)
        {
            var subscriber = Subscriber(request["subscriber"]);
            if (subscriber == null)
                return ApiResponse.NotFound($"No subscriber {request["subscriber"]}.");

            var action = _store.Add("actions", new JObject
            {
                ["Id"] = Guid.NewGuid(), ["SubscriberId"] = subscriber["Id"], ["ActionPath"] = $"{DataObjectPath(request)}/{request["action"]}",
                ["DataObjectUrlPart"] = request["dataObject"], ["ActionUrlPart"] = request["action"], ["Status"] = "Queued",
                ["InputData"] = request.Json, ["CreatedUtc"] = DateTime.UtcNow, ["ModifiedUtc"] = DateTime.UtcNow
            });
            return ApiResponse.Ok(new JObject { ["Id"] = action["Id"] });
        }

        private static string[] PathOf(JObject action) => ((string)action["ActionPath"] ?? "").Split('/');

        /// <summary>An action of the seed as the connector's QueuedAction reads it; one without its times gets them now.</summary>
        private JObject QueuedActionOf(JObject action)
        {
            var path = PathOf(action);
            action["CreatedUtc"] = action["CreatedUtc"] ?? DateTime.UtcNow;
            action["ModifiedUtc"] = action["ModifiedUtc"] ?? action["CreatedUtc"];
            return new JObject
            {
                ["Id"] = action["Id"],
                ["DataObjectCode"] = action["DataObjectUrlPart"] ?? (path.Length > 3 ? path[3] : null),
                ["ActionCode"] = action["ActionUrlPart"] ?? (path.Length > 4 ? path[4] : null),
                ["SubscriberCode"] = _store.ById("organizations", action["SubscriberId"])?["UrlPart"],
                ["Data"] = action["InputData"],
                ["Status"] = action["Status"] ?? "Queued",
                ["CreatedUtc"] = action["CreatedUtc"],
                ["ModifiedUtc"] = action["ModifiedUtc"],
                ["Keys"] = action["Keys"],
                ["PartnerSystem"] = action["PartnerSystem"]
            };
        }

        private static bool IsQueuedAction(JObject action) => Store.Same(action["Status"] ?? "Queued", "Queued");

        /// <summary>The subscriber's queued actions of the system interface, limit (100) from offset; Next names the following page.</summary>
        private ApiResponse QueuedActions(ApiRequest request)
        {
            var subscriber = Subscriber(request["subscriber"]);
            if (subscriber == null)
                return ApiResponse.NotFound($"No subscriber {request["subscriber"]}.");

            var systemInterface = $"{request["partner"]}/{request["systemInterface"]}/{request["version"]}/";
            var actions = _store.Items("actions")
                .Where(a => Store.Same(a["SubscriberId"], (string)subscriber["Id"]) && IsQueuedAction(a)
                            && ((string)a["ActionPath"] ?? "").StartsWith(systemInterface, StringComparison.OrdinalIgnoreCase))
                .ToList();
            int offset = int.TryParse(request.Query["offset"], out int o) ? o : 0;
            int limit = int.TryParse(request.Query["limit"], out int l) && l > 0 ? l : 100;
            return ApiResponse.Ok(new JObject
            {
                ["Limit"] = limit,
                ["Offset"] = offset,
                ["Data"] = new JArray(actions.Skip(offset).Take(limit).Select(QueuedActionOf)),
                ["Next"] = offset + limit < actions.Count ? $"{request.Path}?offset={offset + limit}&limit={limit}" : null
            });
        }

        /// <summary>
        /// Hands the job the next queued action of the organization on the action path (the whole
        /// path or a leading part of it) that no job was handed yet; 204 when there is none. The
        /// action stays Queued until it is closed.
        /// </summary>
        private ApiResponse DequeueAction(ApiRequest request)
        {
            var body = request.Json as JObject ?? new JObject();
            var actionPath = ((string)body["actionPath"] ?? "").Trim('/');
            var action = _store.Items("actions").FirstOrDefault(a => IsQueuedAction(a) && a["DequeuedByJobId"] == null
                && Store.Same(a["SubscriberId"], (string)body["organizationId"])
                && (Store.Same(a["ActionPath"], actionPath) || ((string)a["ActionPath"] ?? "").StartsWith(actionPath + "/", StringComparison.OrdinalIgnoreCase)));
            if (action == null)
                return new ApiResponse { Status = 204, Bytes = new byte[0] };

            action["DequeuedByJobId"] = request["jobId"];
            action["DequeuedUtc"] = DateTime.UtcNow;
            return ApiResponse.Ok(new JObject { ["subscriberId"] = action["SubscriberId"], ["actionPath"] = action["ActionPath"], ["actionInstanceId"] = action["Id"] });
        }

        private ApiResponse GetAction(ApiRequest request)
        {
            var action = _store.ById("actions", request["id"]);
            return action == null ? ApiResponse.NotFound($"No action {request["id"]}.") : ApiResponse.Ok(QueuedActionOf(action));
        }

        /// <summary>
        /// Closes the action: keeps its status, output (resultData, or resultContent of the older
        /// handlers) and cache changes, and applies the cache changes ({ "eq/1/data/equipment":
        /// [ { operation, key, data } ] }, under the action's partner system) to the cache.
        /// </summary>
        private ApiResponse CloseAction(ApiRequest request)
        {
            var action = _store.ById("actions", request["id"]);
            if (action == null)
                return ApiResponse.NotFound($"No action {request["id"]}.");

            var body = request.Json as JObject ?? new JObject();
            action["Status"] = body["status"];
            action["OutputData"] = body["resultData"] ?? body["resultContent"];
            action["CacheChanges"] = body["cacheChanges"];
            action["ClosedByJobId"] = request.Headers["x-context-service-runner-job-id"];
            action["ModifiedUtc"] = DateTime.UtcNow;

            var subscriber = _store.ById("organizations", action["SubscriberId"]);
            var results = new JObject();
            if (subscriber != null && body["cacheChanges"] is JObject changes)
                foreach (var change in changes.Properties().Where(p => p.Value is JArray))
                {
                    var parts = change.Name.Split('/');
                    if (parts.Length != 4 || parts[2] != "data")
                        continue;
                    var dataObject = DataObject($"{PathOf(action)[0]}/{parts[0]}/{parts[1]}/{parts[3]}", true);
                    results[change.Name] = new JArray(((JArray)change.Value).OfType<JObject>().Select(c =>
                        Apply(subscriber, dataObject, (string)c["operation"], (string)c["key"], c["data"])));
                }

            action["CacheChangeResults"] = results;
            return ApiResponse.Ok(QueuedActionOf(action));
        }

        /// <summary>Keeps the posted file; answers its fileName, the url it is downloaded from and its id.</summary>
        private ApiResponse UploadAppFile(ApiRequest request)
        {
            var subscriber = Subscriber(request["subscriber"]);
            if (subscriber == null)
                return ApiResponse.NotFound($"No subscriber {request["subscriber"]}.");

            var parts = request.Files;
            var file = parts.FirstOrDefault(p => p.FileName != null);
            if (file == null)
                return ApiResponse.Error(400, "The request has no file.");

            var fileName = parts.FirstOrDefault(p => p.FileName == null && Store.Same(p.Name, "Filename")) is Part name
                ? System.Text.Encoding.UTF8.GetString(name.Content)
                : file.FileName;
            var item = _store.Add("uploadFiles", new JObject
            {
                ["FileName"] = fileName,
                ["Length"] = file.Content.Length,
                ["SubscriberId"] = subscriber["Id"],
                ["ContentBase64"] = Convert.ToBase64String(file.Content)
            });
            return ApiResponse.Ok(new JObject
            {
                ["fileName"] = fileName,
                ["url"] = new Uri(request.Url, $"/appnetwork/subscribers/{request["subscriber"]}/files/{item["Id"]}").ToString(),
                ["id"] = item["Id"].ToString()
            });
        }
    }
}
