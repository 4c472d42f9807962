// Stand-in for the vendor's cloud API: the route table and its handlers, worked out from the
// callers (PriviNiaApiCommunicator, the partner libraries' object processor calls, ServiceUpdater,
// AppNetworkExplorerClient, and the App Network's callers in AppNetwork.cs). Handlers read and
// change the Store; every request is recorded by the ApiServer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public partial class Routes
    {
        private readonly Store _store;
        private readonly Recorder _recorder;
        private readonly string _seedDirectory;

        public Routes(Store store, Recorder recorder, string seedDirectory)
        {
            _store = store;
            _recorder = recorder;
            _seedDirectory = seedDirectory;
            Table = new List<Route>
            {
                // Partner API (PriviNiaApiCommunicator); the updater signs in at "Token".
                new Route("POST", "api/token", false, Token),
                new Route("POST", "Token", false, Token),
                new Route("GET", "api/ServiceRunnerJobLogs/QueuedJobs", true, QueuedJobs),
                new Route("GET", "api/ServiceRunnerJobLogs/QueuedJobs/{jobId}", true, QueuedJob),
                new Route("POST", "api/ServiceRunnerJobLogs", true, PostJobLog),
                new Route("PUT", "api/ServiceRunnerJobLogs/ByJobId/{jobId}/SendStatusUpdate/{status}", true, StatusUpdate),
                new Route("POST", "api/ServiceRunnerJobLogs/Email/Send", true, r => Keep("emails", r)),
                new Route("GET", "api/ServiceConfigurations", true, ServiceConfigurations),
                new Route("POST", "api/ServiceConfigurations/{id}/trigger", true, Trigger),
                new Route("POST", "api/Services/coordinator/start", true, r => Keep("coordinatorStarts", r)),
                new Route("GET", "api/Systems/{systemId}/ConnectConfiguration", true, SystemConfiguration),
                // Saved through the "VelrilinPortal" client, which sends no bearer token (Spectrum's secret rotation).
                new Route("POST", "api/Systems/SaveConfigurationBySystemIdAndOrganizationId", false, SaveSystemConfiguration),
                new Route("PUT", "api/OAuthClients/{id}/Secret", false, SaveOAuthClientSecret),
                new Route("POST", "api/Upload", true, Upload),
                new Route("GET", "api/UploadFiles/{id}", true, UploadFile),
                new Route("GET", "api/UploadFiles", true, UploadFiles),
                new Route("POST", "api/Notifications", true, r => Keep("notifications", r)),
                new Route("PUT", "Notifications", true, r => Keep("notifications", r)),
                new Route("POST", "api/Organization/{organizationId}/Events/{eventName}", true, QueueEvent),
                new Route("POST", "api/Organization/{organizationId}/Partners/{processor}/SetUploadedFile", true, r => Keep("processCaches", r)),
                new Route("GET", "api/Organization/{organizationId}/Partners/{processor}/{*method}", true, PartnerObjects),
                new Route("POST", "api/Organization/{organizationId}/Partners/{processor}/{*method}", true, KeepPartnerPost),
                new Route("PUT", "api/Organization/{organizationId}/Partners/{processor}/{*method}", true, KeepPartnerPost),
                new Route("GET", "api/Organization/{organizationName}/QueuedEvents", true, QueuedEvents),
                new Route("POST", "api/Events/{eventJobId}/EventLog", true, EventLog),
                new Route("GET", "api/{collection}", true, Collection),

                // Updater (ServiceUpdater): Download/<Service>Version and Download/<Service>.
                new Route("GET", "Download/{name}", false, Download),

                // App Network explorer (AppNetworkExplorerClient), at the root and where the attachment
                // libraries point it: <BaseVelrilinUrl>/explorer/, or api/explorer/ for an "api2" base.
                new Route("POST", Explorer + "v1/cache_records", false, CacheRecords),
                new Route("POST", Explorer + "v2/cache_records", false, CacheRecordsStream),
                new Route("GET", Explorer + "v1/cache_records/{partitionKey}/{cacheId}", false, CacheRecord),
                new Route("POST", Explorer + "v1/actions", false, Actions),

                // App Network (AppNetwork.cs): the client "AppNetwork" at SystemInterfaceConfig.BaseVelrilinUrl,
                // signed by X-Application-Key. Cache writers and refresh handlers sync the cache, action
                // processors take and close queued actions, VelrilinNetworkApiClient reads and writes the cache.
                new Route("PUT", "appnetwork/subscribers/{subscriber}/{partner}/{systemInterface}/{version}/data/{dataObject}/cache/sync", false, App(CacheSync)),
                new Route("GET", "appnetwork/subscribers/{subscriber}/{partner}/{systemInterface}/{version}/data/{dataObject}/cache", false, App(CacheList)),
                new Route("POST", "appnetwork/subscribers/{subscriber}/{partner}/{systemInterface}/{version}/data/{dataObject}/cache", false, App(CacheCreate)),
                new Route("PUT", "appnetwork/subscribers/{subscriber}/{partner}/{systemInterface}/{version}/data/{dataObject}/cache/{key}", false, App(CacheUpdate)),
                new Route("POST", "appnetwork/subscribers/{subscriber}/{partner}/{systemInterface}/{version}/data/{dataObject}/actions/{action}", false, App(QueueAction)),
                new Route("GET", "appnetwork/subscribers/{subscriber}/{partner}/{systemInterface}/{version}/actions/queued", false, App(QueuedActions)),
                new Route("POST", "appnetwork/actions/dequeue/{jobId}", false, App(DequeueAction)),
                new Route("GET", "appnetwork/actions/{id}", false, App(GetAction)),
                new Route("PUT", "appnetwork/actions/{id}", false, App(CloseAction)),
                new Route("POST", "appnetwork/subscribers/{subscriber}/files", false, App(UploadAppFile)),
                new Route("GET", "appnetwork/subscribers/{subscriber}/files/{id}", false, UploadFile),
                new Route("GET", "appnetwork/{partner}/{systemInterface}/{version}/{dataObject}", false, App(DataObjectByPath)),

                // The stand-in's own: what came in, the store, and adding to a collection.
                new Route("GET", "_stub/requests", false, r => ApiResponse.Ok(_recorder.All())),
                new Route("GET", "_stub/store", false, r => ApiResponse.Ok(_store.Root)),
                new Route("POST", "_stub/partnerObjects/{processor}/{*method}", false, AddPartnerObjects),
                new Route("POST", "_stub/{collection}", false, r => ApiResponse.Ok(_store.Add(r["collection"], (JObject)r.Json)))
            };
        }

        public List<Route> Table { get; }

        /// <summary>The explorer routes' optional prefix, "explorer/" or "api/explorer/".</summary>
        private const string Explorer = "(?:(?:api/)?explorer/)?";

        private ApiResponse Token(ApiRequest request)
        {
            var form = request.Form;
            var login = _store.Login(form["username"], form["password"]);
            if (form["grant_type"] != "password" || login == null)
                return new ApiResponse
                {
                    Status = 400,
                    Json = new JObject { ["error"] = "invalid_grant", ["error_description"] = "The user name or password is incorrect." }
                };

            return ApiResponse.Ok(new JObject
            {
                ["access_token"] = Store.TokenOf(login),
                ["token_type"] = "bearer",
                ["expires_in"] = 1209599,
                ["userName"] = login["Username"]
            });
        }

        private ApiResponse QueuedJobs(ApiRequest request)
        {
            var organizationName = request.Query["organizationName"];
            return ApiResponse.Ok(new JArray(_store.Items("jobs").Where(Store.IsQueued).Select(_store.ExpandJob)
                .Where(j => Store.Same(j.SelectToken("ServiceConfiguration.Organization.OrganizationName"), organizationName))));
        }

        private ApiResponse QueuedJob(ApiRequest request)
        {
            var job = _store.Job(request["jobId"]);
            return job != null && Store.IsQueued(job)
                ? ApiResponse.Ok(_store.ExpandJob(job))
                : ApiResponse.NotFound($"No queued job {request["jobId"]}.");
        }

        /// <summary>Queues a job or signals its start: adds the job log, or updates the one with that JobId.</summary>
        private ApiResponse PostJobLog(ApiRequest request)
        {
            var body = (JObject)request.Json;
            var job = _store.Job((string)body["JobId"]);
            if (job == null)
            {
                body["JobId"] = body["JobId"] ?? Guid.NewGuid();
                return ApiResponse.Ok(_store.Add("jobs", body));
            }

            job.Merge(body);
            return ApiResponse.Ok(job);
        }

        private ApiResponse StatusUpdate(ApiRequest request)
        {
            var job = _store.Job(request["jobId"]);
            if (job == null)
                return ApiResponse.NotFound($"No job {request["jobId"]}.");

            int status = int.Parse(request["status"]);
            job["JobStatus"] = status;
            if (status == 10)
                job["StartDateUtc"] = DateTime.UtcNow;
            if (status >= 20)
                job["EndDateUtc"] = DateTime.UtcNow;
            return ApiResponse.Ok(new JObject());
        }

        /// <summary>The service configurations of the signed-in login's organization.</summary>
        private ApiResponse ServiceConfigurations(ApiRequest request)
        {
            var organization = _store.Organization((string)request.Login["OrganizationName"]);
            return ApiResponse.Ok(new JArray(_store.Items("serviceConfigurations")
                .Where(c => Store.Same(c["Organization_Id"], (string)organization?["Id"]))
                .Select(_store.ExpandServiceConfiguration)));
        }

        /// <summary>Queues a job for the service configuration, to run within five minutes.</summary>
        private ApiResponse Trigger(ApiRequest request)
        {
            var configuration = _store.ById("serviceConfigurations", request["id"]);
            if (configuration == null)
                return ApiResponse.NotFound($"No service configuration {request["id"]}.");

            var jobId = request.Json?["jobId"];
            return ApiResponse.Ok(_store.Add("jobs", new JObject
            {
                ["JobId"] = jobId == null || jobId.Type == JTokenType.Null ? Guid.NewGuid() : jobId,
                ["ServiceConfigurationId"] = configuration["Id"],
                ["JobStatus"] = 5,
                ["ExpirationDateUtc"] = DateTime.UtcNow.AddMinutes(5)
            }));
        }

        /// <summary>The organization's configuration of the system; 404 when it has none.</summary>
        private ApiResponse SystemConfiguration(ApiRequest request)
        {
            var organization = _store.Organization(request.Query["orgName"]);
            var configuration = _store.Items("systemConfigurations").FirstOrDefault(c =>
                Store.Same(c["System_Id"], request["systemId"]) && organization != null && Store.Same(c["Organization_Id"], (string)organization["Id"]));
            if (configuration == null)
                return ApiResponse.NotFound($"No configuration of system {request["systemId"]} for {request.Query["orgName"]}.");

            var copy = (JObject)configuration.DeepClone();
            copy["Organization"] = organization;
            return ApiResponse.Ok(copy);
        }

        /// <summary>
        /// Saves { Data, OrganizationId, ServiceId (the system's Id) } as the organization's
        /// configuration of the system, which ConnectConfiguration then serves.
        /// </summary>
        private ApiResponse SaveSystemConfiguration(ApiRequest request)
        {
            var body = request.Json as JObject ?? new JObject();
            var configuration = _store.Items("systemConfigurations").FirstOrDefault(c =>
                Store.Same(c["System_Id"], (string)body["ServiceId"]) && Store.Same(c["Organization_Id"], (string)body["OrganizationId"]))
                ?? _store.Add("systemConfigurations", new JObject { ["Organization_Id"] = body["OrganizationId"], ["System_Id"] = body["ServiceId"] });
            configuration["Configuration"] = body["Data"]?.ToString(Newtonsoft.Json.Formatting.None);
            return ApiResponse.Ok(configuration);
        }

        /// <summary>Keeps the OAuth client's new secret ({ Value, SecretExpirationDate }) in "oAuthClients".</summary>
        private ApiResponse SaveOAuthClientSecret(ApiRequest request)
        {
            var client = _store.ById("oAuthClients", request["id"]) ?? _store.Add("oAuthClients", new JObject { ["Id"] = request["id"] });
            client["Secret"] = request.Json;
            return ApiResponse.Ok(new JObject());
        }

        /// <summary>Keeps each posted file; answers with an array of { Id, FileName, Length }.</summary>
        private ApiResponse Upload(ApiRequest request)
        {
            var saved = new JArray();
            foreach (var file in request.Files)
            {
                var item = _store.Add("uploadFiles", new JObject
                {
                    ["FileName"] = file.FileName,
                    ["Length"] = file.Content.Length,
                    ["ServiceId"] = request.Query["SID"],
                    ["OrganizationId"] = request.Query["organizationId"],
                    ["ContentBase64"] = Convert.ToBase64String(file.Content)
                });
                saved.Add(new JObject { ["Id"] = item["Id"], ["FileName"] = item["FileName"], ["Length"] = item["Length"] });
            }

            return ApiResponse.Ok(saved);
        }

        private ApiResponse UploadFile(ApiRequest request)
        {
            var file = _store.ById("uploadFiles", request["id"]);
            return file == null
                ? ApiResponse.NotFound($"No uploaded file {request["id"]}.")
                : new ApiResponse { Bytes = Content(file), ContentType = "application/octet-stream" };
        }

        /// <summary>The files asked for by repeated uploadedFileId, as multipart parts named by their Id.</summary>
        private ApiResponse UploadFiles(ApiRequest request)
        {
            var files = (request.Query.GetValues("uploadedFileId") ?? new string[0])
                .Select(id => _store.ById("uploadFiles", id))
                .Where(f => f != null)
                .Select(f => new Part { Name = (string)f["Id"], FileName = (string)f["FileName"], Content = Content(f) });
            var bytes = Multipart.Write(files, out var contentType);
            return new ApiResponse { Bytes = bytes, ContentType = contentType };
        }

        /// <summary>A seeded file gives its content as ContentBase64 or as plain Content text.</summary>
        private static byte[] Content(JObject file)
        {
            return file["ContentBase64"] != null
                ? Convert.FromBase64String((string)file["ContentBase64"])
                : Encoding.UTF8.GetBytes((string)file["Content"] ?? "");
        }

        private ApiResponse QueueEvent(ApiRequest request)
        {
            var organization = _store.ById("organizations", request["organizationId"]);
            if (organization == null)
                return ApiResponse.NotFound($"No organization {request["organizationId"]}.");

            var eventJobId = Guid.NewGuid();
            _store.Add("events", new JObject
            {
                ["EventJobId"] = eventJobId,
                ["OrganizationId"] = organization["Id"],
                ["OrganizationName"] = organization["OrganizationName"],
                ["EventName"] = request["eventName"],
                ["Parameters"] = request.Json?["parameters"],
                ["JobStatus"] = 5,
                ["CreatedUtc"] = DateTime.UtcNow
            });
            return ApiResponse.Ok(eventJobId);
        }

        /// <summary>Queued events of the organization; an event naming a PartnerName goes to that partner only.</summary>
        private ApiResponse QueuedEvents(ApiRequest request)
        {
            var name = request["organizationName"];
            var id = (string)_store.Organization(name)?["Id"];
            var partner = request.Query["partnerName"];
            return ApiResponse.Ok(new JArray(_store.Items("events")
                .Where(e => Store.IsQueued(e) && (Store.Same(e["OrganizationName"], name) || Store.Same(e["OrganizationId"], id)))
                .Where(e => e["PartnerName"] == null || Store.Same(e["PartnerName"], partner))));
        }

        private ApiResponse EventLog(ApiRequest request)
        {
            var item = _store.Items("events").FirstOrDefault(e => Store.Same(e["EventJobId"], request["eventJobId"]));
            if (item == null)
                return ApiResponse.NotFound($"No event {request["eventJobId"]}.");

            var body = request.Json as JObject ?? new JObject();
            item["JobStatus"] = body["JobStatus"];
            ((JArray)(item["EventLogs"] ?? (item["EventLogs"] = new JArray()))).Add(body);
            return ApiResponse.Ok(new JObject());
        }

        /// <summary>Any other collection of the seed, whole (api/Services, api/Trackings, ...).</summary>
        private ApiResponse Collection(ApiRequest request)
        {
            return _store.HasCollection(request["collection"])
                ? ApiResponse.Ok(_store.Collection(request["collection"]))
                : ApiResponse.NotFound($"No HTTP resource was found that matches the request URI '{request.Path}'.");
        }

        /// <summary>Keeps the posted body in the named collection and answers 200.</summary>
        private ApiResponse Keep(string collection, ApiRequest request)
        {
            _store.Collection(collection).Add(request.Json);
            return ApiResponse.Ok(new JObject());
        }

        /// <summary>
        /// The rows of the seed's "partnerObjects" ({ "Processor", "Method", "Data", optionally
        /// "OrganizationId" and "Key" }) of the processor and method (e.g. "Sage300Cre",
        /// "GetJcmMasterCommitmentTms" or "ApInvoiceVp/GetApInvoicesByCompany/1"): an array of
        /// their Data, or an object of Key: Data when the rows have keys (the dictionary reads).
        /// </summary>
        private ApiResponse PartnerObjects(ApiRequest request)
        {
            var rows = _store.Items("partnerObjects").Where(o => Store.Same(o["Processor"], request["processor"]) && Store.Same(o["Method"], request["method"])
                && (o["OrganizationId"] == null || Store.Same(o["OrganizationId"], request["organizationId"]))).ToList();
            return rows.Any(o => o["Key"] != null)
                ? ApiResponse.Ok(new JObject(rows.Select(o => new JProperty((string)o["Key"], o["Data"]))))
                : ApiResponse.Ok(new JArray(rows.Select(o => o["Data"])));
        }

        /// <summary>Adds rows to "partnerObjects": the body is an array of rows, or an object of key: row.</summary>
        private ApiResponse AddPartnerObjects(ApiRequest request)
        {
            var rows = request.Json is JObject keyed
                ? keyed.Properties().Select(p => new JObject { ["Key"] = p.Name, ["Data"] = p.Value })
                : (request.Json as JArray ?? new JArray()).Select(d => new JObject { ["Data"] = d });
            return ApiResponse.Ok(new JArray(rows.ToList().Select(o =>
            {
                o["Processor"] = request["processor"];
                o["Method"] = request["method"];
                return _store.Add("partnerObjects", o);
            })));
        }

        /// <summary>Keeps what an object processor method is sent (SetKey, SetSdbResponse, CompanyGroupConfigs, ...) in "partnerPosts".</summary>
        private ApiResponse KeepPartnerPost(ApiRequest request)
        {
            _store.Add("partnerPosts", new JObject
            {
                ["OrganizationId"] = request["organizationId"],
                ["Processor"] = request["processor"],
                ["Method"] = request["method"],
                ["Body"] = request.Json
            });
            return ApiResponse.Ok(new JObject());
        }

        /// <summary>
        /// The seed's "updates": { "ConnectorService": { "Version": "1.2.3.4", "File": "path" } }.
        /// Download/XVersion answers X's version as a JSON string; Download/X the file's bytes.
        /// </summary>
        private ApiResponse Download(ApiRequest request)
        {
            var name = request["name"];
            bool version = name.EndsWith("Version", StringComparison.OrdinalIgnoreCase);
            var update = _store.Root["updates"]?[version ? name.Substring(0, name.Length - "Version".Length) : name];
            if (update == null)
                return ApiResponse.NotFound($"No update of {name}.");

            if (version)
                return ApiResponse.Ok(update["Version"]);

            var file = Path.Combine(_seedDirectory, (string)update["File"] ?? "");
            return File.Exists(file)
                ? new ApiResponse { Bytes = File.ReadAllBytes(file), ContentType = "application/octet-stream" }
                : ApiResponse.NotFound($"No file for {name}.");
        }

        /// <summary>
        /// The seed's "cacheRecords" of the subscriber and data object that meet every one of the
        /// body's "filters" (ExplorerFilter: PropertyName, Operator, Value, DataPrefix).
        /// </summary>
        private IEnumerable<JObject> CacheRecordsOf(JToken body)
        {
            var filters = (body["filters"] as JArray)?.OfType<JObject>().ToList() ?? new List<JObject>();
            return _store.Items("cacheRecords")
                .Where(r => Store.Same(r["subscriberId"], (string)body["subscriberId"]) && Store.Same(r["dataObjectId"], (string)body["dataObjectId"]))
                .Where(r => filters.All(f => Meets(r, f)))
                .Select(r => new JObject { ["id"] = r["id"], ["modifiedUtc"] = r["modifiedUtc"], ["data"] = r["data"] });
        }

        /// <summary>Whether the record's value at DataPrefix (default "data.") + PropertyName meets the filter's Operator and Value.</summary>
        private static bool Meets(JObject record, JObject filter)
        {
            var value = record.SelectToken(((string)filter["DataPrefix"] ?? "data.") + (string)filter["PropertyName"]);
            var expected = filter["Value"];
            switch ((string)filter["Operator"])
            {
                case "Equal": return Compare(value, expected) == 0;
                case "In": return expected is JArray values && values.Any(v => Compare(value, v) == 0);
                case "GreaterThanOrEqual": return Compare(value, expected) >= 0;
                case "LessThanOrEqual": return Compare(value, expected) <= 0;
                case "LessThan": return Compare(value, expected) < 0;
                default: throw new NotSupportedException($"Unknown filter operator {filter["Operator"]}.");
            }
        }

        /// <summary>Numbers and dates by value, other values by their text (case ignored); null when either is missing or null.</summary>
        private static int? Compare(JToken value, JToken expected)
        {
            if (!(value is JValue a) || !(expected is JValue b) || a.Value == null || b.Value == null)
                return null;
            bool Number(JValue v) => v.Type == JTokenType.Integer || v.Type == JTokenType.Float;
            if (Number(a) && Number(b))
                return ((double)a).CompareTo((double)b);
            if (a.Type == JTokenType.Date && b.Type == JTokenType.Date)
                return ((DateTime)a).CompareTo((DateTime)b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        private ApiResponse CacheRecords(ApiRequest request)
        {
            return ApiResponse.Ok(Page(CacheRecordsOf(request.Json), request.Query["PageNumber"], request.Query["PageSize"], 100));
        }

        /// <summary>One page of recordLimit (default 100); the next page's offset comes back in x-continuation-token.</summary>
        private ApiResponse CacheRecordsStream(ApiRequest request)
        {
            var body = request.Json;
            var records = CacheRecordsOf(body).ToList();
            int offset = int.TryParse((string)body["continuationToken"], out int o) ? o : 0;
            int limit = (int?)body["recordLimit"] ?? 100;
            var page = records.Skip(offset).Take(limit).ToList();

            var response = ApiResponse.Ok(new JObject { ["_rid"] = "stub", ["Documents"] = new JArray(page), ["_count"] = page.Count });
            if (offset + limit < records.Count)
                response.Headers["x-continuation-token"] = (offset + limit).ToString();
            return response;
        }

        private ApiResponse CacheRecord(ApiRequest request)
        {
            var record = _store.Items("cacheRecords").FirstOrDefault(r => Store.Same(r["id"], request["cacheId"]) &&
                (Store.Same(r["partitionKey"], request["partitionKey"]) || Store.Same(r["subscriberId"], request["partitionKey"])));
            return record == null
                ? ApiResponse.NotFound($"No cache record {request["cacheId"]}.")
                : ApiResponse.Ok(new JObject { ["id"] = record["id"], ["modifiedUtc"] = record["modifiedUtc"], ["data"] = record["data"] });
        }

        /// <summary>The seed's "actions" of the subscriber, narrowed by the status, app, path and id filters.</summary>
        private ApiResponse Actions(ApiRequest request)
        {
            var body = request.Json;
            bool Matches(JObject action, string filter, string property) =>
                body[filter]?["Value"] == null || body[filter]["Value"].Type == JTokenType.Null || Store.Same(action[property], (string)body[filter]["Value"]);
            var ids = body["Ids"] as JArray;

            var actions = _store.Items("actions")
                .Where(a => Store.Same(a["SubscriberId"], (string)body["SubscriberId"]))
                .Where(a => Matches(a, "StatusFilter", "Status") && Matches(a, "AppFilter", "App") && Matches(a, "ActionPathFilter", "ActionPath"))
                .Where(a => ids == null || ids.Any(i => Store.Same(a["Id"], (string)i)))
                .Select(a =>
                {
                    var copy = (JObject)a.DeepClone();
                    if (!Store.Same(request.Query["includeInput"], "true"))
                        copy.Remove("InputData");
                    if (!Store.Same(request.Query["includeOutput"], "true"))
                        copy.Remove("OutputData");
                    return copy;
                });
            return ApiResponse.Ok(Page(actions, request.Query["pageNumber"], request.Query["pageSize"], 10));
        }

        private static JObject Page(IEnumerable<JObject> items, string pageNumber, string pageSize, int defaultSize)
        {
            var all = items.ToList();
            int number = int.TryParse(pageNumber, out int n) && n > 0 ? n : 1;
            int size = int.TryParse(pageSize, out int s) && s > 0 ? s : defaultSize;
            return new JObject
            {
                ["PageIndex"] = number,
                ["PageTotal"] = (all.Count + size - 1) / size,
                ["Total"] = all.Count,
                ["PageSize"] = size,
                ["Data"] = new JArray(all.Skip((number - 1) * size).Take(size))
            };
        }
    }
}
