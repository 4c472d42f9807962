/*
 * Posts inventory transactions to the inventory/transaction endpoint and returns the request, the
 * raw response and the parsed body in one ApiResponse. Unlike the other clients here, PostAllAsync
 * reads the company code only when it must authorize through the base class. The payload's shape
 * therefore matters only when no bearer token is passed.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Api.IC.Inventory
{
    public class InventoryApiClient : BaseSpectrumApiClient, IApiClient
    {
        private readonly string _endpoint;

        public InventoryApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, GnetLogger.ILogger logger)
             :
             base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}inventory/transaction";
        }

        public async Task<ApiResponse<JToken>> PostAllAsync(JToken jToken, CancellationToken cancellationToken, string authenticationToken)
        {
            
            var content = new StringContent(JsonConvert.SerializeObject(jToken), Encoding.UTF8, "application/json");

            var request = new HttpRequestMessage(HttpMethod.Post, _endpoint)
            {
                Content = content,
            };

            if (string.IsNullOrEmpty(authenticationToken))
            {
                // This value is read lazily. With a bearer token supplied, the payload need not
                // contain an inventoryTransactions array; without one, a missing or empty array
                // throws here.
                var companyCode = jToken["inventoryTransactions"][0].Value<string>("Company_Code");
                AddAuthorizationHeader(request.Headers, companyCode);
            }
            else
            {
                // A caller's token takes precedence, and the company code is then never looked at.
                request.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }
            
            HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);
            // The body is read whatever the status, so error bodies are returned as well.
            var stringResult = await response.Content.ReadAsStringAsync();

            // IsSuccessful is the HTTP status alone; a 2xx reply with an error body still counts
            // as success.
            return new ApiResponse<JToken>
            {
                IsSuccessful = response.IsSuccessStatusCode,
                RequestObject = jToken,
                RequestMessage = request,
                ResponseObject = GetJObjectResponseContent(stringResult),
                ResponseMessage = response
            };
        }
    }
}
