/*
 * Posts a schedule-of-values contract payload to the contract/scheduleofvalues endpoint and
 * returns the outcome in an ApiResponse. The constructor builds the URL from the base client's
 * address. PostAllAsync serializes the given JSON and authorizes the request with a
 * caller-supplied bearer token or, if none is given, through the base class using the first
 * contract's company code. It then sends the request and returns the request, the response and the
 * parsed body together.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Api.AR.V1.Contracts
{
    public class ScheduleOfValuesApiClient : BaseSpectrumApiClient, IApiClient
    {
        private readonly string _endpoint;

        public ScheduleOfValuesApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, GnetLogger.ILogger logger)
             :
             base(httpClientFactory, spectrumSystemConfig, logger)
        {
            // This is plain string concatenation, so the base address must end in '/' for the path
            // to join correctly.
            _endpoint = $"{_httpClient.BaseAddress}contract/scheduleofvalues";
        }

        public async Task<ApiResponse<JToken>> PostAllAsync(JToken jToken, CancellationToken cancellationToken, string authenticationToken)
        {
            // This runs before the token check, so a payload with no contracts array or an empty
            // one throws even when a bearer token is supplied.
            var companyCode = jToken["contracts"][0].Value<string>("Company_Code");
            var content = new StringContent(JsonConvert.SerializeObject(jToken), Encoding.UTF8, "application/json");

            var request = new HttpRequestMessage(HttpMethod.Post, _endpoint)
            {
                Content = content,
            };

            // A null or empty token falls back to the base class's company-based authorization;
            // any other value is sent as a Bearer header.
            if (string.IsNullOrEmpty(authenticationToken))
            {
                AddAuthorizationHeader(request.Headers, companyCode);
            }
            else
            {
                request.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }

            HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);
            // The body is read whatever the status code, so error replies are parsed and returned
            // too.
            var stringResult = await response.Content.ReadAsStringAsync();

            // IsSuccessful mirrors the HTTP status alone; the body is not checked for error
            // messages here.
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
