/*
 * Posts a JSON batch unchanged to the contract/scheduleofvalues path under the base address and
 * returns the request, the response and the parsed body in an ApiResponse. Authorization uses the
 * caller's bearer token when one is given, and otherwise the base class's header for the company
 * code of the first record.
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

namespace Velrilin.Attachments.Spectrum.Api.AR.V1.Contracts
{
    public class ScheduleOfValuesApiClient : BaseSpectrumApiClient, IApiClient {

        private readonly string _endpoint;

        public ScheduleOfValuesApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger)
            : base(httpClientFactory, spectrumSystemConfig, logger) {
            _endpoint = $"{_httpClient.BaseAddress}contract/scheduleofvalues";
        }

        public async Task<ApiResponse<JToken>> PostAllAsync(JToken jToken, CancellationToken cancellationToken, string authenticationToken) {

            // Throws if the contracts array is missing or empty, even when a token is supplied and
            // the code goes unused.
            var companyCode = jToken["contracts"][0].Value<string>("Company_Code");
            StringContent content = new StringContent(JsonConvert.SerializeObject(jToken), Encoding.UTF8, "application/json");
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, _endpoint) { Content = content };

            if (string.IsNullOrEmpty(authenticationToken)) {
                AddAuthorizationHeader(requestMessage.Headers, companyCode);
            } else {
                requestMessage.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }

            var result = await _httpClient.SendAsync(requestMessage, cancellationToken);
            // The body is read whatever the status. IsSuccessful only mirrors IsSuccessStatusCode,
            // and both messages pass to the caller undisposed.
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
