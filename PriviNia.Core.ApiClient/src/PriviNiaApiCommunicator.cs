/*
 * Wraps an HTTP API behind one shared HttpClient. It signs in with a password grant, caches the
 * bearer token in Token, and writes that token into the client's default Authorization header
 * before sending requests. Most URLs are ApiConfig.RootUrl plus a relative path. Bodies go out as
 * JSON, or as multipart for files, and responses are read back as JSON into model types. The
 * synchronous members block on their async counterparts through .Result or .Wait(). A failed
 * status usually becomes an exception carrying a dump of the request and response, sometimes
 * logged through Log first; a few methods instead return the raw response or null, and
 * ResetApiCredentials clears Token so the next call signs in again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PriviNia.Core.ConformedDbModels;
using Humanizer;
using System.Diagnostics;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.ApiClient.Parameters;
using System.IO;
using PriviNia.Core.ApiClient.Models;
using PriviNia.Core.Scheduler;
using System.Threading;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ApiClient.Config_Models;
using Polly;
using Polly.Retry;
using Polly.Extensions.Http;
using System.Collections;

namespace PriviNia.Core.ApiClient
{
    /// <summary>
    /// Holds the sign-in state (Token, ApiConfig) that the request methods read. The Authorization
    /// header lives on the shared HttpClient, so each method that sends a request overwrites it for
    /// every user of that client instance.
    /// </summary>
    public class PriviNiaApiCommunicator : IPriviNiaApiCommunicator
    {
        /// <summary>
        /// A null or blank value means not yet signed in. GetTokenAsync fills it from the token
        /// endpoint and then returns the cached value on later calls, until ResetApiCredentials
        /// sets it back to empty.
        /// </summary>
        public string Token { get; private set; }
        /// <summary>
        /// Supplied by the caller and reused for every request. Its
        /// DefaultRequestHeaders.Authorization is rewritten before requests, so any other code
        /// sharing this instance sends the same bearer token.
        /// </summary>
        public HttpClient HttpClient { get; } 
        /// <summary>
        /// Supplies Username, Password and RootUrl. RootUrl is joined to relative paths by plain
        /// string concatenation, such as RootUrl + "api/Services", so it must end with a slash for
        /// the paths to join correctly.
        /// </summary>
        public IApiCredentials ApiConfig { get; private set; } 
        public ILogger Log { get; }


        /// <summary>
        /// Leaves ApiConfig unset, so ResetApiCredentials must run before any method that signs in
        /// or builds a URL. The timeout of 5 minutes 1 second is set on the passed client itself,
        /// and HttpClient only allows this before that client has sent its first request.
        /// </summary>
        public PriviNiaApiCommunicator(HttpClient httpClient, ILogger log)
        {
            HttpClient = httpClient;
            HttpClient.Timeout = new TimeSpan(0, 5, 1);
            Log = log;

        }

        /// <summary>
        /// Sets the same 5 minute 1 second timeout on the passed client. Token starts empty, so the
        /// first authorizing call performs the sign-in with credentialsConfig.
        /// </summary>
        public PriviNiaApiCommunicator(HttpClient httpClient, IApiCredentials credentialsConfig, ILogger log)
        {
            HttpClient = httpClient;
            httpClient.Timeout = new TimeSpan(0, 5, 1);
            Log = log;
            Token = "";
            ApiConfig = credentialsConfig;
        }

        /// <summary>
        /// Emptying Token forces the next GetTokenAsync to sign in with the new credentials rather
        /// than reuse a token issued for the old ones. A fresh ApiCredentialsConfig replaces
        /// whatever object the constructor received.
        /// </summary>
        public void ResetApiCredentials(string userName, string password, string rootUrl)
        {
            Token = "";
            ApiConfig = new ApiCredentialsConfig
            {
               Password=password,
               RootUrl=rootUrl,
               Username=userName
            };
        }

        /// <summary>
        /// Blocks the calling thread on GetTokenAsync through .Result. A failed sign-in therefore
        /// surfaces wrapped in an AggregateException rather than as the HttpResponseException
        /// itself.
        /// </summary>
        public string GetToken()
        {
            return GetTokenAsync().Result;
        }

        /// <summary>
        /// Binding target for the token endpoint's JSON. Only access_token is read; the lowercase
        /// name matches the JSON field, so the formatter fills it without attributes.
        /// </summary>
        class BearerToken
        {
            public string access_token { get; set; }
        }

        /// <summary>
        /// Posts the credentials only when Token is empty and otherwise returns the cached value
        /// with no request. On a non-success status it logs and throws, leaving Token unchanged.
        /// </summary>
        public async Task<string> GetTokenAsync()
        {
            if (string.IsNullOrWhiteSpace(Token))
            {
                // Builds a form-encoded body (grant_type=password, username, password) from
                // ApiConfig, the shape a password grant expects.
                FormUrlEncodedContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
                        {
                            new KeyValuePair<string, string>("grant_type", "password"),
                            new KeyValuePair<string, string>("username", ApiConfig.Username),
                            new KeyValuePair<string, string>("password", ApiConfig.Password),
                        });
                // Each Replace acts on every match in the root, so a root ending in "portal/" or
                // "service/" has that text turned into "partner/" before "api/token" is appended.
                // A root containing neither word is used unchanged.
                HttpResponseMessage response = await HttpClient.PostAsync(ApiConfig.RootUrl.Replace("portal", "partner").Replace("service", "partner") + "api/token", content);
                if (response.IsSuccessStatusCode)
                {
                    // The body is read through the Formatting ReadAsAsync. If a success body has
                    // no access_token, Token becomes null, and the next call signs in again.
                    Token = (await response.Content.ReadAsAsync<BearerToken>()).access_token;
                }
                else
                {
                    // Builds the message from the request/response dump, logs it, then throws
                    // HttpResponseException, which keeps the response for the caller.
                    string message = "Error retreiving token. Check that username, password, and root url are correct in the app.config file. Request/response: " + await response.RequestResponseToStringAsync(false, true);
                    Log.Error(message);
                    throw new HttpResponseException(response, message);
                }
            }
            
            return Token;
        }
        
        public void UploadTracking(Tracking trackingObj)
        {
            // Blocks through Wait(), so a failure arrives as an AggregateException wrapping the
            // InvalidOperationException thrown by the async version.
            UploadTrackingAsync(trackingObj).Wait();
        }

        public async Task UploadTrackingAsync(Tracking tracking)
        {
            // GetToken blocks here even inside the async method, because the sign-in is awaited
            // synchronously before the body is built.
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GetToken());

            // ReferenceLoopHandling.Ignore drops back-references during serialization, so an
            // object graph with cycles serializes instead of throwing.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(tracking, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            HttpResponseMessage response;
            //if this is an existing tracking object then put (update). Otherwise post (insert).
            if (tracking.Id != 0)
            {
                // For example, a tracking with Id 42 is sent as PUT to RootUrl +
                // "api/Trackings/42", while Id 0 takes the POST branch.
                response = await HttpClient.PutAsync(ApiConfig.RootUrl + "api/Trackings/" + tracking.Id.ToString(), content);
            }
            else
            {
                response = await HttpClient.PostAsync(ApiConfig.RootUrl + "api/Trackings/", content);
            }

            // Any non-success status is logged and rethrown as InvalidOperationException; a
            // success response body is not read.
            if (!response.IsSuccessStatusCode)
            {
                string msg = "Couldn't upload the tracking object to the integration service API. Request/response: " + await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }
        }

        #region GET API Core objects
        /// <summary>
        /// Gets all the ApInvoices for the specified serviceID and serviceSource that have been synced to PriviNia
        /// </summary>
        /// <param name="serviceID"></param>
        /// <returns></returns>
        public IList<ApInvoice> GetApInvoices(int serviceID)
        {
            // Passing an int selects the int overload of GetApInvoicesAsync, which maps 0 to "no
            // service filter". ToList copies the deserialized sequence into a list.
            return GetApInvoicesAsync(serviceID).Result.ToList();
        }

        /// <summary>
        /// Returns every time entry when serviceId is null; otherwise the API filters by the
        /// serviceId query value.
        /// </summary>
        public async Task<IEnumerable<TimeEntry>> GetTimeEntriesAsync(int? serviceId = null)
        {
            // Signs in on first use, then sends the cached Token.
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetTokenAsync());

            // With no id the URL ends in "api/TimeEntries/?" with an empty query; with 5 it ends
            // in "api/TimeEntries/?serviceId=5".
            string query = "?";
            if (serviceId != null)
                query += "serviceId=" + serviceId.ToString();

            //execute
            HttpResponseMessage response = await HttpClient.GetAsync(ApiConfig.RootUrl + "api/TimeEntries/" + query);

            //handle response
            if (!response.IsSuccessStatusCode)
            {
                string msg = "Couldn't get the invoices from the integration service API. Request/response: " + await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new HttpResponseException(response,msg);
            }

            // Deserializes the raw body string with Newtonsoft into a List, which is returned as
            // IEnumerable.
            return JsonConvert.DeserializeObject<System.Collections.Generic.List<TimeEntry>>(await response.Content.ReadAsStringAsync());
        }

        public Task<IEnumerable<ApInvoice>> GetApInvoicesAsync(int forServiceId, bool? isVirtual = null)
        {
            // Treats 0 (default(int)) as "no filter" by passing null, so GetApInvoicesAsync(0)
            // returns invoices for all services.
            return GetApInvoicesAsync(forServiceId != default(int) ? (int?)forServiceId : null, isVirtual);
        }

        /// <summary>
        /// Gets all the ApInvoices for the specified service that have been synced to PriviNia
        /// </summary>
        /// <param name="forServiceId"></param>
        /// <param name="isVirtual"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ApInvoice>> GetApInvoicesAsync(int? forServiceId = null, bool? isVirtual = null)
        {
            // Signs in on first use, then sends the cached Token.
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetTokenAsync());

            // The query is built up from "?". Examples: id 7 with isVirtual true gives
            // "?SID=7&isVirtual=True", since bool.ToString capitalizes. isVirtual false alone
            // gives "?isVirtual=False". Neither gives just "?".
            string query = "?";
            if (forServiceId != null)
                query += "SID=" + forServiceId.ToString();

            if (isVirtual != null)
                query += (query == "?" ? string.Empty : "&") + $"isVirtual={isVirtual}";

            //execute
            HttpResponseMessage response = await HttpClient.GetAsync(ApiConfig.RootUrl + "api/ApInvoices" + query);

            //handle response
            if (!response.IsSuccessStatusCode)
            {
                string msg = "Couldn't get the invoices from the integration service API.  Request/response: " + await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new HttpResponseException(response,msg);
            }

            // Newtonsoft builds a concrete list for the IEnumerable target, so the result can be
            // enumerated more than once.
            return JsonConvert.DeserializeObject<IEnumerable<ApInvoice>>(await response.Content.ReadAsStringAsync());
        }

        public ApInvoice GetApInvoiceById(int invoiceId)
        {
            // GetToken runs first and blocks. The token is passed in explicitly, and the whole
            // lookup is then waited on through .Result.
            return GetApInvoiceByIdAsync(GetToken(), invoiceId).Result;
        }

        /// <summary>
        /// Takes the token as a parameter instead of reading Token, so the header carries whatever
        /// the caller fetched.
        /// </summary>
        private async Task<ApInvoice> GetApInvoiceByIdAsync(string token, int invoiceId)
        {
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.ToString());

            //execute
            HttpResponseMessage response = HttpClient.GetAsync(ApiConfig.RootUrl + "api/ApInvoices/" + invoiceId.ToString()).Result;
            //handle response
            if (!response.IsSuccessStatusCode)
            {
                string msg = "Couldn't get the invoice from the integration service API.  Request/response: " + await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }

            // A success body is deserialized as a single ApInvoice; a non-success status is logged
            // and thrown as InvalidOperationException.
            return JsonConvert.DeserializeObject<ApInvoice>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Derives the endpoint from the type name of T, appends the optional filters as query
        /// pairs, and reads the JSON list with ReadAsAsync.
        /// </summary>
        public async Task<IList<T>> GetConformedObjectsAsync<T>(int? forServiceId = null, IDictionary<string, object> queryParameters = null)
            where T : IConformedObject
        {
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetTokenAsync());

            string typeName = typeof(T).Name;
            // For a name ending in "Model", Truncate is asked to keep the length minus five, which
            // is the length of "Model". A type named like "InvoiceModel" is thus cut to "Invoice",
            // and Pluralize turns that into "Invoices" for the URL.
            string entityName = typeName.EndsWith("Model") ? PriviNia.Core.Extensions.StringExtensions.Truncate(typeName, typeName.Length - 5) : typeName;

            // When the caller supplies a dictionary, the next step adds forServiceId to that same
            // object, so the caller sees the extra key afterwards.
            queryParameters = queryParameters ?? new Dictionary<string, object>();

            if (forServiceId.HasValue)
            {
                // For a Dictionary, Add throws ArgumentException if the caller already put a
                // "forServiceId" key in queryParameters.
                queryParameters.Add("forServiceId", forServiceId);
            }

            string query = string.Empty;
            if (queryParameters.Any())
            {
                // Values are written with ToString as they are, and a null value gives "key=".
                // Entries appear in the dictionary's enumeration order; for example, status=Open
                // plus service 3 can give "?status=Open&forServiceId=3".
                query = "?" + string.Join("&", queryParameters.Select(q => $"{q.Key}={q.Value?.ToString()}"));
            }

            // Example: T named "InvoiceModel" with no parameters requests RootUrl +
            // "api/Invoices".
            HttpResponseMessage ret = await HttpClient.GetAsync(ApiConfig.RootUrl + "api/" + entityName.Pluralize() + query);
            // Unlike most methods here, a failure throws HttpRequestException from
            // EnsureSuccessStatusCode without logging or a request dump.
            ret.EnsureSuccessStatusCode();

            return await ret.Content.ReadAsAsync<List<T>>();
        }

        public IList<ArInvoice> GetArInvoices(int serviceID)
        {
            // Blocks on the async call and copies the result into a list; serviceID 0 means no SID
            // filter.
            return GetArInvoicesAsync(serviceID).Result.ToList();
        }


        public async Task<IEnumerable<ArInvoice>> GetArInvoicesAsync(int serviceID)
        {
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetTokenAsync());

            string query = "?";
            // serviceID 0 leaves the query as "?", so every AR invoice is requested; 5 gives
            // "api/ArInvoices/?SID=5".
            if (serviceID != 0)
                query += "SID=" + serviceID.ToString();

            //execute
            HttpResponseMessage response = HttpClient.GetAsync(ApiConfig.RootUrl + "api/ArInvoices/" + query).Result;
            //handle response
            if (!response.IsSuccessStatusCode)
            {
                string msg = "Couldn't get the invoices from the integration service API. Request/response: " + await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new HttpResponseException(response, msg);
            }

            // A failure has already been logged and thrown as HttpResponseException, so only
            // success bodies reach this deserialization.
            return JsonConvert.DeserializeObject<IEnumerable<ArInvoice>>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Signs in on first use and sets the bearer header on the shared client.
        /// </summary>
        public async Task<TRecordType> GetServiceDatabaseRecord<TConformedType, TRecordType>(int id)
            where TRecordType : class
            where TConformedType : ConformedBase
        {
            //create service database record type name
            string recordType = typeof(TRecordType).FullName;

            // The conformed type goes into the path by its short Name and the record type into the
            // query by its FullName. For example, id 12 gives "api/Object/{TConformedType
            // name}/12?sourceSystemTypeName={TRecordType full name}".
            string query = ApiConfig.RootUrl + "api/Object/" + typeof(TConformedType).Name + "/" + id.ToString() + "?sourceSystemTypeName=" + recordType;

            //execute
            HttpResponseMessage response = await GetHttpClient().GetAsync(query);

            // Failures are not logged here; the exception comes from the CreateException
            // extension, built from the request/response dump.
            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to get a service database record. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }
            
            //success
            return await response.Content.ReadAsAsync<TRecordType>();
        }

        public Task<IList<ServiceConfigurationModel>> GetServiceConfigurationsAsync()
        {
            // GetToken blocks before the task is created, so the caller's thread waits for any
            // sign-in even though the method returns a Task.
            return GetServiceConfigurationsAsync(GetToken());
        }

        private async Task<IList<ServiceConfigurationModel>> GetServiceConfigurationsAsync(string token)
        {
            //will authorize via header
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.ToString());
            //execute
            HttpResponseMessage response = await HttpClient.GetAsync(ApiConfig.RootUrl + "api/ServiceConfigurations");

            //handle response
            if (!response.IsSuccessStatusCode)
            {
                string msg = "Couldn't get the service configurations from the integration service API.  Request/response: " + await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new InvalidOperationException(msg); ;
            }

            // The body is deserialized into a List, which is returned through the IList interface.
            return JsonConvert.DeserializeObject<List<ServiceConfigurationModel>>(await response.Content.ReadAsStringAsync());
        }

        public byte[] GetReportInvoice(int invoiceID, string reportPath, string recordType)
        {
            // Blocks on the sign-in and then on the download through .Result. It returns null when
            // the async method rejects the inputs.
            return GetReportInvoiceAsync(GetToken(), invoiceID, reportPath, recordType).Result;
        }

        private async Task<byte[]> GetReportInvoiceAsync(string token, int invoiceID, string reportPath, string recordType)
        {
            // Each argument check below logs a message starting with this prefix and returns null
            // without sending any request. Callers must therefore handle a null result as well as
            // an exception.
            const string errorMessage = "Error retrieving Attachment from API: ";
            // Ids of zero or below count as invalid, so 0 and negative values both return null.
            if (invoiceID < 1)
            {
                Log.Error(errorMessage + "Invalid invoice Id: " + invoiceID);
                return null;
            }

            if (string.IsNullOrWhiteSpace(reportPath))
            {
                Log.Error(errorMessage + "no reportPath");
                return null;
            }

            if (string.IsNullOrWhiteSpace(recordType))
            {
                Log.Error(errorMessage + "invalid recordType");
                return null;
            }

            //will authorize via header
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.ToString());

            // Both values are appended exactly as given. For example, reportPath "Invoices/Std"
            // with recordType "AP" gives "?reportPath=Invoices/Std&recType=AP".
            string query = "?reportPath=" + reportPath + "&recType=" + recordType;

            //execute
            HttpResponseMessage response = HttpClient.GetAsync(ApiConfig.RootUrl + "api/ReportInvoice/" + invoiceID.ToString() + query).Result;

            //handle response
            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    "Couldn't get the PDF from the integration service API for invoice " + invoiceID + "  Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }

            // Copies the response stream into a byte array through ReadFully, so the whole report
            // is held in memory.
            return ReadFully(await response.Content.ReadAsStreamAsync());
        }
        #endregion

        /// <summary>
        /// Signs in on first use and sets the bearer header on the shared client.
        /// </summary>
        public async Task<HttpResponseMessage> SendEmailAsync(SendEmailRequest emailRequest, CancellationToken cancellationToken = default)
        {
            // Returns the response without checking its status, so the caller must inspect
            // IsSuccessStatusCode. cancellationToken is passed through to the POST.
            return await GetHttpClient().PostAsJsonAsync(ApiConfig.RootUrl + "api/ServiceRunnerJobLogs/Email/Send", emailRequest, cancellationToken);
        }

        public async Task<byte[]> GetUploadedFileBytesByIdAsync(int uploadedFileId)
        {
            //execute
            HttpResponseMessage response = 
                await GetHttpClient().GetAsync($"{ApiConfig.RootUrl}api/UploadFiles/{uploadedFileId}");

            //handle response
            if (!response.IsSuccessStatusCode)
            {
                // The message carries only the ReasonPhrase, not the full request/response dump
                // used elsewhere; it is logged and then thrown.
                var msg =
                    $"Unable to return an Uploaded file with Id {uploadedFileId}. Response : {response.ReasonPhrase}";
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }

            return await response.Content.ReadAsByteArrayAsync();
        }

       
        /// <summary>
        /// Fetches several files in one multipart response and pairs each part with the id parsed
        /// from its Content-Disposition name.
        /// </summary>
        public async Task<IEnumerable<(int, Stream)>> GetManyUploadedFileStreamsByIdsAsync(int[] uploadedFileIds)
        {

            //query param formatting
            var client = GetHttpClient();

            // Repeats the key once per id: [3, 8] gives "uploadedFileId=3&uploadedFileId=8". An
            // empty array leaves just "api/UploadFiles?".
            var ids = string.Join("&", uploadedFileIds.Select(x => $"uploadedFileId={x}"));

            //execute
            HttpResponseMessage response =
                await client.GetAsync($"{ApiConfig.RootUrl}api/UploadFiles?{ids}");

            //handle response
            if (!response.IsSuccessStatusCode)
            {
                // The error body is read as text and put whole into the message, then logged and
                // thrown as InvalidOperationException.
                var result = await response.Content.ReadAsStringAsync();
                //log and throw exception
                var msg = $"Unable to return an Uploaded files. Response : {result}";
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }

            //return the file as a stream
            var streamResult = await response.Content.ReadAsMultipartAsync();

            // Collects the results in the order the parts arrive, which may differ from the order
            // of uploadedFileIds.
            var tupleList = new List<(int, Stream)>();
            foreach (var content in streamResult.Contents)
            {
                // Parts whose Content-Disposition name does not parse as an int are skipped
                // silently, so the result can have fewer entries than ids requested.
                if (int.TryParse(content.Headers.ContentDisposition.Name, out int result))
                {
                    // The caller owns each returned Stream and should dispose it after reading.
                    tupleList.Add((result, await content.ReadAsStreamAsync()));
                }
            }

            return tupleList;
        }

        public IList<Service> GetServices()
        {
            // Blocks on sign-in and on the request; the private method takes the token explicitly.
            return GetServicesAsync(GetToken()).Result;
        }

        private async Task<IList<Service>> GetServicesAsync(string token)
        {
            //will authorize via header
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.ToString());
            //execute
            HttpResponseMessage response = HttpClient.GetAsync(ApiConfig.RootUrl + "api/Services/").Result;

            //handle response
            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    "Couldn't get the services list from the integration service API.  Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }

            // Deserializes into a List of Service; failures have already been logged and thrown as
            // InvalidOperationException.
            return JsonConvert.DeserializeObject<List<Service>>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Sends objToPost as JSON to RootUrl + "api/" + endPointToPostTo with a realTime flag,
        /// blocking on the request.
        /// </summary>
        public void UploadStaticObject(object objToPost, string endPointToPostTo, bool realTime = false, HttpMethod httpMethod = null) { 

            // A null method defaults to PUT, so callers need not pass one for the usual update
            // case.
            httpMethod = httpMethod ?? HttpMethod.Put;

            // The token is fetched and the header set before the method check below, so an
            // unsupported method still costs a sign-in but sends no request.
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GetToken());

            HttpContent content = new StringContent(JsonConvert.SerializeObject(objToPost, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            
            // The flag is always present in the query. For example, endpoint "Items" with realTime
            // true gives "api/Items?realTime=true", and false gives "?realTime=false".
            var query = ApiConfig.RootUrl + "api/" + endPointToPostTo + "?realTime=";
            if (realTime)
            {
                query += "true";
            } else
            {
                query += "false";
            }

            HttpResponseMessage response;
            // Matches on the method's upper-case name, so only HttpMethod.Put and HttpMethod.Post
            // (or equal custom instances) reach a request.
            switch (httpMethod.Method)
            {
                case "PUT":
                    response = HttpClient.PutAsync(query, content).Result;
                    break;
                case "POST":
                    response = HttpClient.PostAsync(query, content).Result;
                    break;
                default:
                    // Any other method, GET included, throws ArgumentOutOfRangeException before a
                    // request is sent.
                    throw new ArgumentOutOfRangeException("Methods supported: POST, PUT", nameof(httpMethod));
            }

            if (!response.IsSuccessStatusCode)
            {
                // Throws with only the request/response dump and does not log. The dump is also
                // fetched by blocking on .Result.
                throw new InvalidOperationException("Request/response: " + response.RequestResponseToStringAsync(false, true).Result);
            }
        }

        /// <summary>
        /// Central helper for the newer methods: it blocks on GetToken, writes the bearer header on
        /// the shared client, and returns that same client rather than a copy.
        /// </summary>
        private HttpClient GetHttpClient()
        {
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GetToken());
            return HttpClient;
        }

        /// <summary>
        /// Returns the POST task without awaiting or checking its status, so the caller must
        /// inspect the response; the filter sent is organizationId.
        /// </summary>
        public Task<HttpResponseMessage> UploadFilesAsync(IEnumerable<KeyValuePair<string, byte[]>> files, string endPointToPostTo, int serviceId, int organizationId)
        {
            // Each file becomes one part in a single multipart/form-data body, in the order the
            // enumerable yields them.
            var content = new MultipartFormDataContent();

            // organizationId is the only query value built here; for example, 9 gives
            // "?organizationId=9".
            var query = $"?organizationId={ organizationId}";

            foreach (var file in files)
            {
                var fileContent = new ByteArrayContent(file.Value);
                // File names are percent-escaped with Uri.EscapeDataString, so "a b.pdf" is sent
                // as "a%20b.pdf". The other overload sends names unescaped.
                fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                {
                    FileName = Uri.EscapeDataString(file.Key)
                };

                // Parts are added without a form-field name, so the attachment disposition and its
                // FileName are all that identify each one.
                content.Add(fileContent);
            }

            var url = ApiConfig.RootUrl + "api/" + endPointToPostTo + query;
            return GetHttpClient().PostAsync(url, content);
        }

        /// <summary>
        /// Same multipart building as the overload above, but it filters by "?SID=" plus serviceId
        /// and puts file names in the header without escaping.
        /// </summary>
        public Task<HttpResponseMessage> UploadFilesAsync(IEnumerable<KeyValuePair<string, byte[]>> files, string endPointToPostTo, int serviceId)
        {
            var content = new MultipartFormDataContent();

            var query = "?SID=" + serviceId.ToString();

            foreach (var file in files)
            {
                var fileContent = new ByteArrayContent(file.Value);
                fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                {
                    FileName = file.Key
                };

                content.Add(fileContent);
            }

            var url = ApiConfig.RootUrl + "api/" + endPointToPostTo + query;
            return GetHttpClient().PostAsync(url, content);
        }

        #region Notifications

        public Task<HttpResponseMessage> SendNotificationAsync(Notification notification)
        {
            // Sends the notification as a JSON PUT and returns the response unchecked; the caller
            // must test its status.
            return GetHttpClient().PutAsJsonAsync($"{ApiConfig.RootUrl}/Notifications", notification);
        }

        /// <summary>
        /// Blocking variant: it posts the JSON body, and on a non-success status throws
        /// InvalidOperationException without logging.
        /// </summary>
        public void SendNotification(Notification notification)
        {
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GetToken());

            HttpContent content = new StringContent(JsonConvert.SerializeObject(notification, new JsonSerializerSettings() { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            // .Result blocks until the POST finishes, so a transport failure surfaces as
            // AggregateException.
            HttpResponseMessage response = HttpClient.PostAsync(ApiConfig.RootUrl + "api/Notifications", content).Result;

            if (!response.IsSuccessStatusCode)
            {
                throw new InvalidOperationException("Request/response: " + response.RequestResponseToStringAsync(false, true).Result);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Queues a named event for an organization and returns the Guid the API reads back from
        /// its response body.
        /// </summary>
        public async Task<Guid> QueueEventAsync(int organizationId, string eventName, object parameters)
        {
            HttpClient client = GetHttpClient();

            // eventName goes into the path as given, with no escaping; for example, organization 4
            // and event "Sync" give "api/Organization/4/Events/Sync".
            var url = ApiConfig.RootUrl + $"api/Organization/{organizationId}/Events/{eventName}";

            // The anonymous wrapper makes the JSON body {"parameters": ...}, so the API receives
            // the caller's object under that property name rather than at the top level.
            HttpResponseMessage response = await client.PostAsJsonAsync(url, new
            {
                parameters
            });

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to queue an event. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            return await response.Content.ReadAsAsync<Guid>();
        }

        /// <summary>
        /// organizationName goes into the path and partnerName into the query as given, without
        /// escaping; the enum is written by its ToString name.
        /// </summary>
        public async Task<IEnumerable<EventModel>> GetQueuedEventsAsync(string organizationName, 
            string partnerName,
            Core.Plugins.EventProcessor.EventExecutor eventExecutor)
        {
            HttpClient client = GetHttpClient();

            HttpResponseMessage response = await client.GetAsync(
                $"{ApiConfig.RootUrl}api/Organization/{organizationName}/QueuedEvents?" +
                $"partnerName={partnerName}&eventExecutor={eventExecutor}");

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to get queued events. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            // Reads the JSON array of queued events; failures were already thrown through
            // CreateException, without logging.
            return await response.Content.ReadAsAsync<IEnumerable<EventModel>>();
        }

        public async Task ChangeEventLogStatusAsync(Guid eventJobId, string partnerName,
            Core.Plugins.EventProcessor.EventExecutor eventExecutor, JobStatus jobStatus)
        {
            // Posts a ChangeEventLogStatusPostParams body to the event's EventLog endpoint. Only
            // success or failure is checked, and no body is read.
            HttpResponseMessage response = await GetHttpClient().PostAsJsonAsync(
                $"{ApiConfig.RootUrl}api/Events/{eventJobId}/EventLog",
                new ChangeEventLogStatusPostParams
                {
                    EventExecutor = eventExecutor,
                    JobStatus = jobStatus,
                    PartnerName = partnerName
                });

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to change event job status. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }
        }


        #endregion

        #region Service Runner

        /// <summary>
        /// Creates a Queued job log entry and returns the job id it used, which is either the
        /// caller's or a freshly generated one.
        /// </summary>
        public async Task<Guid> QueueServiceRunnerJobAsync(int serviceConfigurationId, Guid? jobId = default,
            Guid? serviceSequenceJobLogId = default)
        {
            HttpClient client = GetHttpClient();

            // Generating the id on the client lets the caller track the job even when the server
            // returns no body.
            var resolvedJobId = jobId ?? Guid.NewGuid();
            // ExpirationDateUtc is five minutes after the current UTC time, set at the moment the
            // request is built.
            HttpResponseMessage response = await client.PostAsJsonAsync(
                ApiConfig.RootUrl + "api/ServiceRunnerJobLogs",
                new ServiceRunnerJobLogPostParams
                {
                    ServiceConfigurationId = serviceConfigurationId,
                    JobId = resolvedJobId,
                    JobStatus = JobStatus.Queued,
                    ServiceSequenceJobId = serviceSequenceJobLogId,
                    ExpirationDateUtc = DateTime.UtcNow.AddMinutes(5)
                });

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to set job as queued. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true); 
                throw response.CreateException(msg);
            }

            // Returns the id chosen locally, not one read from the response.
            return resolvedJobId;
        }

        public async Task StartCoordinatorServiceSaga(Guid coordinatorServiceJobId,
            IEnumerable<int> serviceConfigurationIds, Guid? scheduleJobId = default, int? scheduleId = default)
        {
            // The anonymous object's property names, taken from the parameter names, become the
            // JSON field names; null optional ids are serialized as null.
            HttpResponseMessage response = await GetHttpClient().PostAsJsonAsync(
                ApiConfig.RootUrl + "api/Services/coordinator/start",
                new
                {
                    coordinatorServiceJobId,
                    serviceConfigurationIds,
                    scheduleJobId,
                    scheduleId,
                });

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to start a coordinator service ({coordinatorServiceJobId}). Request/response: " +
                    await response.RequestResponseToStringAsync(false, true); ;
                throw response.CreateException(msg);
            }
        }

        public async Task TriggerServiceRunByServiceConfiguration(int serviceConfigurationId, Guid? jobId = default, Guid? coordinatorServiceJobId = default)
        {
            // Posts jobId and coordinatorServiceJobId as JSON to the configuration's trigger
            // endpoint; a non-success status is thrown through CreateException.
            HttpResponseMessage response = await GetHttpClient().PostAsJsonAsync(
                ApiConfig.RootUrl + $"api/ServiceConfigurations/{serviceConfigurationId}/trigger",
                new
                {
                    jobId,
                    coordinatorServiceJobId
                });

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to trigger service configuration {serviceConfigurationId}. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);                    throw response.CreateException(msg);
            }
        }

        /// <summary>
        /// Uses the same endpoint as QueueServiceRunnerJobAsync but sends status Started with
        /// StartDateUtc set to now. It returns the job id used.
        /// </summary>
        public async Task<Guid> SignalServiceRunnerJobStartedAsync(int serviceConfigurationId, Guid? jobId = default,
            Guid? serviceSequenceJobLogId = default)
        {
            // When jobId is omitted, the new Guid is both sent and returned, so the caller can
            // correlate later status updates.
            var resolvedJobId = jobId ?? Guid.NewGuid();
            HttpResponseMessage response = await GetHttpClient().PostAsJsonAsync(
                ApiConfig.RootUrl + "api/ServiceRunnerJobLogs",
                new ServiceRunnerJobLogPostParams
                {
                    ServiceConfigurationId = serviceConfigurationId,
                    StartDateUtc = DateTime.UtcNow,
                    JobStatus = JobStatus.Started,
                    JobId = resolvedJobId,
                    ServiceSequenceJobId = serviceSequenceJobLogId,
                    ExpirationDateUtc = DateTime.UtcNow.AddMinutes(5)
                });

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to signal job start. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            return resolvedJobId;
        }

        public async Task<IEnumerable<ServiceRunnerJobLog>> GetQueuedJobsForOrganizationAsync(string organizationName)
        {
            // WebUtility.UrlEncode encodes the organization name for the query, turning a space
            // into "+", so "My Org" is sent as "My+Org".
            HttpResponseMessage response = await GetHttpClient().GetAsync(
                ApiConfig.RootUrl + "api/ServiceRunnerJobLogs/QueuedJobs?organizationName=" +
                WebUtility.UrlEncode(organizationName));

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to get queued jobs for organization {organizationName}. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            // Reads the JSON array into a List of job logs; failures throw through
            // CreateException.
            return await response.Content.ReadAsAsync<List<ServiceRunnerJobLog>>();
        }

        public async Task<ServiceRunnerJobLog> GetQueuedJobByJobId(Guid jobId)
        {
            // Throws on any non-success status, 404 included. GetWrappedQueuedJobByJobId hits the
            // same URL but returns the status instead of throwing.
            HttpResponseMessage response = await GetHttpClient().GetAsync(ApiConfig.RootUrl +
                $"api/ServiceRunnerJobLogs/QueuedJobs/{jobId}");

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to get queued jobs for job id {jobId}. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            return await response.Content.ReadAsAsync<ServiceRunnerJobLog>();
        }

        public async Task<WrappedHttpResponse<ServiceRunnerJobLog>> GetWrappedQueuedJobByJobId(Guid jobId)
        {
            HttpResponseMessage response = await GetHttpClient().GetAsync(ApiConfig.RootUrl +
                                                                          $"api/ServiceRunnerJobLogs/QueuedJobs/{jobId}");

            // Never throws for a status code. On success Data holds the parsed job and RawContent
            // is null; otherwise Data is null and RawContent holds the error body stream.
            return new WrappedHttpResponse<ServiceRunnerJobLog>
            {
                Successful = response.IsSuccessStatusCode,
                StatusCode = (int) response.StatusCode,
                Data = response.IsSuccessStatusCode ? await response.Content.ReadAsAsync<ServiceRunnerJobLog>() : null,
                RawContent = response.IsSuccessStatusCode ? null : await response.Content.ReadAsStreamAsync()
            };
        }

        #endregion

        /// <summary>
        /// Signal that a job status has changed
        /// </summary>
        public async Task SignalJobStatusChangedAsync(Guid jobId, JobStatus jobStatus)
        {
            // The PUT runs under a three-retry policy with waits of 2, 4 and 8 seconds. The status
            // is sent as its numeric enum value in the path, with an empty JSON body. If the final
            // attempt still fails, EnsureSuccessStatusCode throws HttpRequestException.
            HttpClient client = GetHttpClient();
            (await GetRetryPolicy(3)
                .ExecuteAsync(async () => await client.PutAsJsonAsync(
                    $"{ApiConfig.RootUrl}api/ServiceRunnerJobLogs/ByJobId/{jobId}/SendStatusUpdate/{(int) jobStatus}", new { }))).EnsureSuccessStatusCode();
        }

        #region Coordinator
        /// <summary>
        /// Records a sequence schedule job as Started and returns the job id used, generating one
        /// when jobId is null.
        /// </summary>
        public async Task<Guid> SignalSequenceScheduleJobStartedAsync(int serviceSequenceScheduleId, Guid? jobId = default)
        {
            HttpClient client = GetHttpClient();

            var resolvedJobId = jobId ?? Guid.NewGuid();
            // The body is the ServiceSequenceScheduleJobLog model itself, with start time now and
            // expiry five minutes later, both in UTC.
            HttpResponseMessage response = await client.PostAsJsonAsync(
                ApiConfig.RootUrl + "api/ServiceSequenceJobLogs",
                new ServiceSequenceScheduleJobLog
                {
                    ServiceSequenceScheduleId = serviceSequenceScheduleId,
                    JobId = resolvedJobId,
                    ExpirationDateUtc = DateTime.UtcNow.AddMinutes(5),
                    StartDateUtc = DateTime.UtcNow,
                    JobStatus = JobStatus.Started
                });
            
            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to signal job started change. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            return resolvedJobId;
        }
        
        public async Task SignalSequenceScheduleJobStatusChangedAsync(Guid jobId, JobStatus jobStatus)
        {
            // Sets EndDateUtc to now along with the new status, so this call also stamps the job's
            // end time.
            HttpResponseMessage response = await GetHttpClient().PutAsJsonAsync(
                ApiConfig.RootUrl + "api/ServiceSequenceJobLogs/ByJobId/" + jobId.ToString(),
                new ServiceSequenceJobLogPutParams
                {
                    EndDateUtc = DateTime.UtcNow,
                    JobStatus = jobStatus
                });

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to signal job status change. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }
        }

        /// <summary>
        /// Reads every service sequence schedule the API returns; failures throw through
        /// CreateException.
        /// </summary>
        public async Task<IEnumerable<ServiceSequenceScheduleInfo>> GetServiceSequenceSchedulesAsync()
        {
            HttpResponseMessage response = await GetHttpClient().GetAsync(ApiConfig.RootUrl + "api/ServiceSequenceSchedules");

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to get service sequence schedules. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            return await response.Content.ReadAsAsync<IEnumerable<ServiceSequenceScheduleInfo>>();
        }

        public async Task<IEnumerable<ServiceRunnerJobLog>> GetServiceRunnerJobLogsForSequenceJobAsync(
            Guid serviceSequenceJobLogId)
        {
            // Looks up the runner job logs that belong to one sequence job, using its Guid in the
            // path.
            HttpResponseMessage response = await GetHttpClient()
                .GetAsync(ApiConfig.RootUrl + $"api/ServiceSequenceJobLogs/ByJobId/{serviceSequenceJobLogId}/ServiceRunnerJobLogs");

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to get service sequence schedules. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            return await response.Content.ReadAsAsync<IEnumerable<ServiceRunnerJobLog>>();
        }
        #endregion

        /// <summary>
        /// Copies a stream to a byte array by reading in 16 KB chunks until Read returns 0. It does
        /// not dispose the input stream.
        /// </summary>
        private static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                // Read may return fewer bytes than the buffer holds, so only read bytes are
                // written each pass, and the loop ends only at 0.
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                // ToArray copies exactly the written bytes, so the result's length equals the
                // stream's length, not a multiple of 16 KB.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Gets all the Service Line Trackings for the requested service that have not been integrated to the provided svc
        /// </summary>
        public IList<Tracking> GetFailedTrackings(int serviceId, string recordType = null)
        {
            // Blocks on the async lookup through .Result; serviceId 0 means no SID filter.
            return GetFailedTrackingsAsync(serviceId, recordType).Result;
        }

        private async Task<IList<Tracking>> GetFailedTrackingsAsync(int serviceId, string recordType = null)
        {

            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetTokenAsync());

            // With serviceId 0 and no recordType, the request goes to "api/Trackings/?" with an
            // empty query.
            string query = "?";
            if (serviceId != 0)
                query += "SID=" + serviceId.ToString();

            if (!string.IsNullOrWhiteSpace(recordType))
            {
                if (query.Contains("SID="))
                    query += "&";
                else
                    query += "?";

                query += "&recType=" + recordType;
            }
            //execute
            HttpResponseMessage response = HttpClient.GetAsync(ApiConfig.RootUrl + "api/Trackings/" + query).Result;


            //handle response
            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    "Couldn't get the invoices from the integration service API.  Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }

            // The body is deserialized into a List of Tracking; failures were logged and thrown as
            // InvalidOperationException.
            return JsonConvert.DeserializeObject<List<Tracking>>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Generic GET helper: url is relative and appended to RootUrl, such as "api/Services". The
        /// body is read with ReadAsAsync into T, and a failure throws through CreateException.
        /// </summary>
        public async Task<T> GetAsync<T>(string url)
        {
            HttpResponseMessage response =
                await GetHttpClient().GetAsync(ApiConfig.RootUrl + url);

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to perform GET. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            return await response.Content.ReadAsAsync<T>();
        }

        /// <summary>
        /// Returns the raw response without checking its status, for callers that need the status
        /// code or headers.
        /// </summary>
        public Task<HttpResponseMessage> GetAsync(string url)
        {
            return GetHttpClient().GetAsync(ApiConfig.RootUrl + url);
        }

        /// <summary>
        /// Posts data as JSON and throws through CreateException on failure; any response body is
        /// ignored.
        /// </summary>
        public async Task PostAsync(string url, object data)
        {
            
            HttpResponseMessage response =
                await GetHttpClient().PostAsJsonAsync(ApiConfig.RootUrl + url, data);

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to perform POST. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }
        }

        /// <summary>
        /// Like PostAsync, but deserializes the success body into T with Newtonsoft rather than
        /// ReadAsAsync.
        /// </summary>
        public async Task<T> PostAsync<T>(string url, object data)
        {
            
                HttpResponseMessage response =
                    await GetHttpClient().PostAsJsonAsync(ApiConfig.RootUrl + url, data);

                if (!response.IsSuccessStatusCode)
                {
                    string msg =
                        $"Error occurred when trying to perform POST. Request/response: " +
                        await response.RequestResponseToStringAsync(false, true);
                    throw response.CreateException(msg);
                }
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Sends data as JSON with PUT and throws through CreateException on failure, without
        /// reading the body.
        /// </summary>
        public async Task PutAsync(string url, object data)
        {
            HttpResponseMessage response =
                await GetHttpClient().PutAsJsonAsync(ApiConfig.RootUrl + url, data);

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to perform PUT. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }
        }

        /// <summary>
        /// Retries the POST up to three times under GetRetryPolicy. PostAsJsonAsync serializes the
        /// body again inside the lambda on each attempt, so every retry sends a full body.
        /// </summary>
        public async Task PostWithRetryAsync(string url, object data)
        {
            HttpClient client = GetHttpClient();

            // The policy returns the last response once retries are used up. A 5xx that persists
            // reaches the status check below, rather than Polly throwing.
            HttpResponseMessage response = await GetRetryPolicy(3)
                .ExecuteAsync(async () => await client.PostAsJsonAsync(ApiConfig.RootUrl + url, data));

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to perform POST. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }
        }

        /// <summary>
        /// Same retry behaviour as the non-generic overload, then deserializes the success body
        /// into T with Newtonsoft.
        /// </summary>
        public async Task<T> PostWithRetryAsync<T>(string url, object data)
        {
            HttpClient client = GetHttpClient();

            HttpResponseMessage response = await GetRetryPolicy(3)
                .ExecuteAsync(async () => await client.PostAsJsonAsync(ApiConfig.RootUrl + url, data));

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to perform POST. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }

            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// PUT with the same three-retry policy; the final non-success response is thrown through
        /// CreateException.
        /// </summary>
        public async Task PutWithRetryAsync(string url, object data)
        {
            HttpClient client = GetHttpClient();

            HttpResponseMessage response = await GetRetryPolicy(3)
                .ExecuteAsync(async () => await client.PutAsJsonAsync(ApiConfig.RootUrl + url, data));

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to perform PUT. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }
        }

        /// <summary>
        /// Records a mapping between a source-system key and a conformed key, with both types
        /// identified by their full names.
        /// </summary>
        public async Task CreateSystemKey(int sourcePrimaryKey, Type sourceType, int conformedPrimaryKey, Type conformedType)
        {
            HttpClient client = GetHttpClient();

            // Uses Type.FullName, namespace included, so the stored names change if a type is
            // moved to another namespace.
            SystemKeyModel skm = new SystemKeyModel()
            {
                ConformedPrimaryKey = conformedPrimaryKey,
                ConformedType = conformedType.FullName,
                SourceSystemPrimaryKey = sourcePrimaryKey,
                SourceSystemType = sourceType.FullName
            };

            HttpResponseMessage response = await client.PostAsJsonAsync(ApiConfig.RootUrl + "api/SystemKeys", skm);

            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    $"Error occurred when trying to perform GET. Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                throw response.CreateException(msg);
            }
        }

        /// <summary>
        /// Returns null both for a 404 and for a configuration whose Configuration text is blank,
        /// so callers cannot tell these two cases apart from the result.
        /// </summary>
        public async Task<SystemConfiguration> GetSystemConfigurationAsync(string orgName, int systemId)
        {
            HttpClient http = GetHttpClient();
            // EscapeDataString percent-encodes the name, so a space becomes "%20" and "&" becomes
            // "%26", keeping the query intact.
            var escapedOrgName = System.Uri.EscapeDataString(orgName);
            HttpResponseMessage response = http.GetAsync(ApiConfig.RootUrl + "api/Systems/" + systemId.ToString() +
                                                         "/ConnectConfiguration?orgName=" + escapedOrgName).Result;

            if (!response.IsSuccessStatusCode)
            {
                // A 404 means no configuration exists and returns null without logging; every
                // other failure is logged and thrown.
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                string msg =
                    "Couldn't get the system config from the integration service API.  Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }

            var systemConfiguration = JsonConvert.DeserializeObject<SystemConfiguration>(await response.Content.ReadAsStringAsync());

            // For example, a record whose Configuration is "" or whitespace comes back as null
            // rather than as an empty configuration.
            return string.IsNullOrWhiteSpace(systemConfiguration.Configuration) ? null : systemConfiguration;
        }

        /// <summary>
        /// Reads the integration subscriptions for one organization id; failures are logged and
        /// thrown as InvalidOperationException.
        /// </summary>
        public async Task<List<IntegrationSubscription>> GetIntegrationSubscriptionAsync(int organizationId)
        {
            //will authorize via header
            HttpClient client = GetHttpClient();
            //execute
            HttpResponseMessage response = await client.GetAsync(ApiConfig.RootUrl + "api/IntegrationSubscriptions/GetForOrg?OrganizationId=" + organizationId.ToString());
            //handle response
            if (!response.IsSuccessStatusCode)
            {
                string msg =
                    "Couldn't get the IntegrationSubscription from the integration service API.  Request/response: " +
                    await response.RequestResponseToStringAsync(false, true);
                Log.Error(msg);
                throw new InvalidOperationException(msg);
            }

            // The success body is deserialized into a List of IntegrationSubscription, which is
            // returned directly.
            return JsonConvert.DeserializeObject<List<IntegrationSubscription>>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>Sets up a Polly retry policy for http calls.  Retries only on Timeout and 500+ errors</summary>
        private static AsyncRetryPolicy<HttpResponseMessage> GetRetryPolicy(int retryTimes)
        {
            // HandleTransientHttpError covers HttpRequestException, 5xx and 408 responses, and Or
            // adds Polly's TimeoutRejectedException. The wait is 2 to the power of the attempt
            // number in seconds, so three retries wait 2, 4 and 8 seconds, 14 seconds in all,
            // across up to four attempts.
            return HttpPolicyExtensions
            .HandleTransientHttpError()
            .Or<Polly.Timeout.TimeoutRejectedException>()
            .WaitAndRetryAsync(retryTimes, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)), (message, retryCount, delay, context) =>
            {
                // Disposes each failed response before the next attempt so its connection and
                // content are released; the final response is not disposed and goes back to the
                // caller.
                message.Result?.Dispose();
            });
        }

        
    }
}
