/*
 * Posts a JSON batch unchanged to inventory/transaction under the base address and returns the
 * outcome as an ApiResponse. It differs from the other clients here in reading the company code
 * only when no bearer token is given.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.Api.IC.Inventory
{
    public class InventoryApiClient : BaseSpectrumApiClient, IApiClient {

        private readonly string _endpoint;

        public InventoryApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger)
            : base(httpClientFactory, spectrumSystemConfig, logger) {
            _endpoint = $"{_httpClient.BaseAddress}inventory/transaction";
        }

        public async Task<ApiResponse<JToken>> PostAllAsync(JToken jToken, CancellationToken cancellationToken, string authenticationToken) {

            StringContent content = new StringContent(JsonConvert.SerializeObject(jToken), Encoding.UTF8, "application/json");
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, _endpoint) { Content = content };
            
            if (string.IsNullOrEmpty(authenticationToken)) {
                // Only the fallback path needs inventoryTransactions. With a token, a payload that
                // lacks this array or has an empty one is still sent; without a token, either case
                // throws here before sending.
                var companyCode = jToken["inventoryTransactions"][0].Value<string>("Company_Code");
                AddAuthorizationHeader(requestMessage.Headers, companyCode);
            } else {
                requestMessage.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }

            var result = await _httpClient.SendAsync(requestMessage, cancellationToken);
            // Status codes do not throw, and the text body is parsed into ResponseObject
            // regardless.
            var responseString = await result.Content.ReadAsStringAsync();

            return new ApiResponse<JToken>() {
                IsSuccessful = result.IsSuccessStatusCode,
                RequestObject = jToken,
                RequestMessage = requestMessage,
                ResponseObject = GetJObjectResponseContent(responseString),
                ResponseMessage = result
            };
        }
    }

}
