using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Core
{
    public interface IVelrilinNetworkApiClient
    {
        /// <summary>
        /// Queue an action to be performed by the VelrilinNetwork.
        /// </summary>
        /// <param name="subscriberCode">The SubscriberCode of the Subscriber that the action will be performed for.</param>
        /// <param name="actionPath">The ActionPath of the Action to perform.</param>
        /// <param name="actionBody">The body of the action to perform. The type of this should exactly match the request type of the action being performed.</param>
        /// <param name="cancellationToken">A CancellationToken instance.</param>
        /// <returns>A QueueActionResponse instance.</returns>
        Task<QueueActionResponse> QueueActionAsync(string subscriberCode, ActionPath actionPath, object actionBody, CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Fetch a set of DataObjects from the cache.
        /// </summary>
        /// <param name="subscriberCode">The SubscriberCode of the Subscriber that the action will be performed for.</param>
        /// <param name="dataObjectPath">The DataObjectPath of the DataObjects to fetch.</param>
        /// <param name="continuationToken">
        /// This is given  to call continuation
        /// </param>
        /// <param name="limit">The number of DataObjects to fetch.</param>
        /// <param name="cancellationToken">A CancellationToken instance.</param>
        /// <returns>A GetCachedDataObjectsResponse instance.</returns>
        Task<GetCachedDataObjectsResponse<JObject>> GetDataObjectsFromCacheAsync(string subscriberCode, DataObjectPath dataObjectPath, string continuationToken = null, int limit = 1000, CancellationToken cancellationToken = default);
        
        /// <summary>
        /// Update a specified DataObject in the cache.
        /// </summary>
        /// <param name="subscriberCode">The SubscriberCode of the Subscriber that the action will be performed for.</param>
        /// <param name="dataObjectPath">The DataObjectPath of the DataObject to update.</param>
        /// <param name="dataObjectBody">The body of the DataObject to update.</param>
        /// <param name="key">The value of the DataObject property to use as the search key.</param>
        /// <param name="keyName">The name of the DataObject property to use as the search key.</param>
        /// <param name="cancellationToken">A CancellationToken instance.</param>
        /// <returns>An UpdateDataObjectResponse instance.</returns>
        Task<UpdateDataObjectResponse> UpdateDataObjectAsync(string subscriberCode, DataObjectPath dataObjectPath, object dataObjectBody, string key, string keyName = null, CancellationToken cancellationToken = default);
        Task<CreateDataObjectResponse> CreateDataObjectAsync(string subscriberCode, DataObjectPath dataObjectPath, object dataObjectBody, CancellationToken cancellationToken = default);
    }

    public partial class VelrilinNetworkApiClient : IVelrilinNetworkApiClient
    {
        private readonly HttpClient _httpClient;

        public VelrilinNetworkApiClient(IHttpClientFactory httpClientFactory)
        {
            if (httpClientFactory == null) throw new ArgumentNullException(nameof(httpClientFactory));
            // The named client "AppNetwork" comes from the factory, so its base address and
            // handlers are whatever was registered under that name. The relative paths built below
            // resolve against that base address.
            _httpClient = httpClientFactory.CreateClient("AppNetwork");
        }

        public async Task<QueueActionResponse> QueueActionAsync(
            string subscriberCode,
            ActionPath actionPath,
            object actionBody,
            CancellationToken cancellationToken = default)
        {
            // The path has eight parts: subscriber, partner system, interface, version, data
            // object and action, with the fixed "data" and "actions" parts between them. Values go
            // into the path as they are, with no escaping.
            var uriSegment = $"appnetwork/subscribers/{subscriberCode}/{actionPath.PartnerSystemCode}/{actionPath.SystemInterfaceCode}/{actionPath.SystemInterfaceVersion}/data/{actionPath.DataObjectCode}/actions/{actionPath.ActionCode}";

            // The body is sent as JSON in a POST. Its type should match the request type of the
            // action.
            var actionResponse = await _httpClient.PostAsJsonAsync(uriSegment, actionBody, cancellationToken);

            // Any 2xx status is read as a queue confirmation. A 400 is read as validation errors.
            // Every other status gives an unsuccessful wrapper with no body.
            if (actionResponse.IsSuccessStatusCode)
            {
                var content = await actionResponse.Content
                    .ReadAsAsync<QueueActionResponseBody>(cancellationToken);
                // The success constructor marks the wrapper as successful, so SuccessResponse can
                // be read.
                return new QueueActionResponse(actionResponse, content);
            }
            else if (actionResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                var content = await actionResponse.Content
                    .ReadAsAsync<VelrilinNetworkBadRequestResponse>(cancellationToken);
                // The bad-request constructor marks the wrapper as unsuccessful.
                // BadRequestResponse can be read because the status is 400.
                return new QueueActionResponse(actionResponse, content);
            }
            else
            {
                // Neither body is read here. On this wrapper, SuccessResponse throws, and
                // BadRequestResponse also throws because the status is not 400.
                return new QueueActionResponse(actionResponse, false);
            }
        }

        public async Task<GetCachedDataObjectsResponse<JObject>> GetDataObjectsFromCacheAsync(
            string subscriberCode,
            DataObjectPath dataObjectPath,
            string continuationToken = null,
            int limit = 1000,
            CancellationToken cancellationToken = default)
        {
            // This is the same cache path that CreateDataObjectAsync posts to. Reading uses GET
            // and creating uses POST.
            var uriSegment = $"appnetwork/subscribers/{subscriberCode}/{dataObjectPath.PartnerSystemCode}/{dataObjectPath.SystemInterfaceCode}/{dataObjectPath.SystemInterfaceVersion}/data/{dataObjectPath.DataObjectCode}/cache";

            uriSegment += $"?limit={limit}";
            if (continuationToken != null)
                uriSegment += $"&continuationToken={Uri.EscapeDataString(continuationToken)}";

            var dataObjectsResponse = await _httpClient
                .GetAsync(uriSegment, cancellationToken);

            // This method has no separate 400 branch, so every non-2xx status goes to the
            // body-less wrapper.
            if (dataObjectsResponse.IsSuccessStatusCode)
            {
                var content = await dataObjectsResponse.Content
                    .ReadAsAsync<GetCachedDataObjectsResponseBody<JObject>>(cancellationToken);
                return new GetCachedDataObjectsResponse<JObject>(dataObjectsResponse, content);
            }
            else
            {
                return new GetCachedDataObjectsResponse<JObject>(dataObjectsResponse, false);
            }
        }

        public async Task<CreateDataObjectResponse> CreateDataObjectAsync(string subscriberCode, DataObjectPath dataObjectPath, object dataObjectBody, CancellationToken cancellationToken = default)
        {
            // The path matches the one used by GetDataObjectsFromCacheAsync. Only the HTTP verb
            // differs.
            var uriSegment = $"appnetwork/subscribers/{subscriberCode}/{dataObjectPath.PartnerSystemCode}/{dataObjectPath.SystemInterfaceCode}/{dataObjectPath.SystemInterfaceVersion}/data/{dataObjectPath.DataObjectCode}/cache";

            var createFromCacheResponse = await _httpClient
                .PostAsJsonAsync(uriSegment, dataObjectBody, cancellationToken);

            // The three outcomes follow the same rules as QueueActionAsync: 2xx is success, 400
            // gives validation errors, and anything else gives no body.
            if (createFromCacheResponse.IsSuccessStatusCode)
            {
                var content = await createFromCacheResponse
                    .Content.ReadAsAsync<CreateDataObjectResponseBody>(cancellationToken);
                return new CreateDataObjectResponse(createFromCacheResponse, content);
            }
            else if (createFromCacheResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                var content = await createFromCacheResponse
                    .Content.ReadAsAsync<VelrilinNetworkBadRequestResponse>(cancellationToken);
                return new CreateDataObjectResponse(createFromCacheResponse, content);
            }
            else
            {
                return new CreateDataObjectResponse(createFromCacheResponse, false);
            }
        }
    }

    /// <summary>
    /// These overloads take paths as strings and turn them into ActionPath and DataObjectPath
    /// before calling the client.
    /// </summary>
    public static class VelrilinNetworkApiClientExtensions
    {
        public static Task<GetCachedDataObjectsResponse<JObject>> GetDataObjectsFromCacheAsync(
            this IVelrilinNetworkApiClient velrilinNetworkApiClient,
            string subscriberCode,
            string dataObjectPath,
            string continuationToken = null,
            int limit = 1000,
            CancellationToken cancellationToken = default)
        {
            // This is checked here because calling an extension method on a null client does not
            // throw by itself.
            if (velrilinNetworkApiClient == null) throw new ArgumentNullException(nameof(velrilinNetworkApiClient));

            // Parsing the string happens in the DataObjectPath constructor, before any request is
            // sent.
            var dataObjectPathObj = new DataObjectPath(dataObjectPath);

            return velrilinNetworkApiClient.GetDataObjectsFromCacheAsync(
                subscriberCode,
                dataObjectPathObj,
                continuationToken,
                limit,
                cancellationToken);
        }

        public static Task<QueueActionResponse> QueueActionAsync(
            this IVelrilinNetworkApiClient velrilinNetworkApiClient,
            string subscriberCode,
            string actionPath,
            object actionBody,
            CancellationToken cancellationToken = default)
        {
            if (velrilinNetworkApiClient == null) throw new ArgumentNullException(nameof(velrilinNetworkApiClient));

            // Parsing the string happens in the ActionPath constructor, before any request is
            // sent.
            var actionPathObj = new ActionPath(actionPath);

            return velrilinNetworkApiClient.QueueActionAsync(
                subscriberCode,
                actionPathObj,
                actionBody,
                cancellationToken);
        }
    }
}
