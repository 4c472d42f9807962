/*
 * Queries an explorer service for cache records and action instances through an injected
 * HttpClient, using relative paths. Every call serializes a request, throws on a non-success
 * status, and deserializes the reply with Newtonsoft. The v1 calls buffer the whole body as a
 * string. The v2 stream call deserializes straight from the response stream and takes the
 * continuation token from a response header. GetActionsByStatusAndPath only builds a filter
 * request and hands it to GetActions.
 */
using Newtonsoft.Json;
using Velrilin.Core.Action;
using Velrilin.Core.Client;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Velrilin.Core
{
    public class AppNetworkExplorerClient : IAppNetworkExplorerClient
    {
        /// <summary>
        /// Supplied by the caller; the relative paths used below resolve against its base address.
        /// </summary>
        private readonly HttpClient _httpClient;
        /// <summary>
        /// One serializer instance is created per client and reused by every streamed read.
        /// </summary>
        private readonly JsonSerializer _jsonSerializer;

        public AppNetworkExplorerClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
            _jsonSerializer = new JsonSerializer();
        }

        public async Task<PaginatedResponse<CacheRecord<T>>> GetCacheRecords<T>(
            int subscriberId,
            int dataObjectId,
            IEnumerable<ExplorerFilter> filters = null,
            int pageNumber = 1,
            int pageSize = 100,
            string[] selectProperties = null
            )
        {
            HttpResponseMessage response = null;
            // When selectProperties is null, the body is built without that member at all rather
            // than with a null value.
            if (selectProperties != null)
            {
                // For example, pageNumber 2 and pageSize 50 post to
                // "v1/cache_records?PageNumber=2&PageSize=50".
                response = await _httpClient.PostAsJsonAsync(
                $"v1/cache_records?PageNumber={pageNumber}&PageSize={pageSize}",
                new { subscriberId, dataObjectId, filters, selectProperties });
            }
            else
            {
                response = await _httpClient.PostAsJsonAsync(
                $"v1/cache_records?PageNumber={pageNumber}&PageSize={pageSize}",
                new { subscriberId, dataObjectId, filters });
            }

            response.EnsureSuccessStatusCode();

            return JsonConvert.DeserializeObject<PaginatedResponse<CacheRecord<T>>>(await response.Content.ReadAsStringAsync());
        }

        public async Task<CacheRecordsV2Response<T>> GetCacheRecordsStream<T>(CacheRecordsRequestV2 request)
        {
            var httpMessage = new HttpRequestMessage(HttpMethod.Post, $"v2/cache_records")
            {
                Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json")
            };
            // ResponseHeadersRead returns as soon as the headers arrive, so the body below is read
            // as a stream instead of being buffered first.
            var response = await _httpClient.SendAsync(httpMessage, HttpCompletionOption.ResponseHeadersRead);

            response.EnsureSuccessStatusCode();
            // The using declarations dispose the stream, the reader and the JSON reader when the
            // method returns, after deserialization has finished.
            using var responseStream = await response.Content.ReadAsStreamAsync();
            using var streamReader = new StreamReader(responseStream);
            using var jsonReader = new JsonTextReader(streamReader);
            var result = _jsonSerializer.Deserialize<CacheRecordsV2Response<T>>(jsonReader);
            // When the header is absent, ContinuationToken keeps whatever value the body supplied;
            // when present, its first value replaces it.
            if (response.Headers.TryGetValues("x-continuation-token", out var headers))
            {
                result.ContinuationToken = headers.FirstOrDefault();
            }

            return result;
        }

        public async Task<CacheRecord<T>> GetCacheRecord<T>(string partitionKey, Guid cacheId, string[] selectProperties = null)
        {
            // For example, partitionKey "abc" with selectProperties ["Name","Age"] gives
            // "v1/cache_records/abc/{cacheId}?PartitionKeyType=raw&SelectProperties=Name&SelectProperties=Age";
            // an empty array adds nothing.
            var endpoint = $"v1/cache_records/{partitionKey}/{cacheId}?PartitionKeyType=raw";
            if (selectProperties != null)
                endpoint += string.Concat(selectProperties.Select(p => "&SelectProperties=" + p));

            var response = await _httpClient.GetAsync(endpoint);
            response.EnsureSuccessStatusCode();

            return JsonConvert.DeserializeObject<CacheRecord<T>>(await response.Content.ReadAsStringAsync());
        }

        public async Task<CacheRecord<T>> GetCacheRecord<T>(int subscriberId, Guid cacheId, string[] selectProperties = null)
        {
            // Same shape as the overload above, but the first segment is the subscriber id and the
            // query sends PartitionKeyType=subscriberId instead of raw.
            var endpoint = $"v1/cache_records/{subscriberId}/{cacheId}?PartitionKeyType=subscriberId";
            if (selectProperties != null)
                endpoint += string.Concat(selectProperties.Select(p => "&SelectProperties=" + p));

            var response = await _httpClient.GetAsync(endpoint);
            response.EnsureSuccessStatusCode();

            return JsonConvert.DeserializeObject<CacheRecord<T>>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Get paginated action instances.
        /// </summary>
        public async Task<PaginatedResponse<AppNetworkExplorerActionInstance>> GetActions(ListActionsRequest request, bool includeInput = false, bool includeOutput = false, int pageNumber = 1, int pageSize = 10)
        {
            // Interpolated booleans render as "True" or "False", so the defaults send
            // includeInput=False&includeOutput=False.
            var response = await _httpClient.PostAsJsonAsync(
                $"v1/actions?includeInput={includeInput}&includeOutput={includeOutput}&pageNumber={pageNumber}&pageSize={pageSize}",
                request);

            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<PaginatedResponse<AppNetworkExplorerActionInstance>>(await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Get paginated action instances based on status and path filters.
        /// </summary>
        public async Task<PaginatedResponse<AppNetworkExplorerActionInstance>> GetActionsByStatusAndPath(
            int subscriberId,
            ActionStatus status,
            ActionPath actionPath,
            bool includeInput = false,
            bool includeOutput = false,
            int pageNumber = 1,
            int pageSize = 10)
        {
            // Both filters use the Equal operator against the string form of status and
            // actionPath.
            var request = new ListActionsRequest
            {
                SubscriberId = subscriberId,
                StatusFilter = new ExplorerFilter { Operator = "Equal", Value = status.ToString() },
                ActionPathFilter = new ExplorerFilter { Operator = "Equal", Value = actionPath.ToString() }
            };

            // Paging and include flags are passed through unchanged.
            return await GetActions(request, includeInput, includeOutput, pageNumber, pageSize);
        }
    }
}
