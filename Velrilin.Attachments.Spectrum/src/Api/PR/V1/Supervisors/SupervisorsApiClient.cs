/*
 * Posts supervisor entries as a JSON array to the supervisors endpoint and returns the reply,
 * parsed as JSON when possible. The endpoint is fixed in the constructor. The caller's bearer
 * token is used when given, otherwise the base class header keyed by the first entry's company
 * code. Success follows the HTTP status only.
 */
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;

namespace Velrilin.Attachments.Spectrum.Api.PR.V1.Supervisors
{
    public class SupervisorsApiClient : BaseSpectrumApiClient, IApiClient
    {
        /// <summary>
        /// The value of name child class needs set to a properate value since
        /// this parent need to use this method for every child class
        /// </summary>
        private readonly string _endpoint;

        public SupervisorsApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}supervisors";
        }

        /// <inheritdoc />
        public async Task<ApiResponse<JToken>> PostAllAsync(JToken jToken, CancellationToken cancellationToken, string authenticationToken)
        {
            // jToken must be a non-empty array whose first item has companyCode; the whole batch
            // is authorized under that one code.
            var companyCode = jToken[0].Value<string>("companyCode");

            var content = new StringContent(JsonConvert.SerializeObject(jToken), Encoding.UTF8, "application/json");

            var request = new HttpRequestMessage(HttpMethod.Post, _endpoint)
            {
                Content = content
            };

            // A null or empty token falls back to authorization by company code.
            if (string.IsNullOrEmpty(authenticationToken))
            {
                AddAuthorizationHeader(request.Headers, companyCode);
            }
            else
            {
                request.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }

            HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);

            string responseJson = await response.Content.ReadAsStringAsync();

            // The parse result is not used for success; it only chooses whether ResponseObject
            // holds a token or the raw text.
            responseJson.TryParseJToken(out JToken responseObject);

            ApiResponse<JToken> apiResponse = new ApiResponse<JToken>
            {
                IsSuccessful = response.IsSuccessStatusCode,
                RequestObject = jToken,
                RequestMessage = request,
                ResponseObject = responseObject ?? responseJson,
                ResponseMessage = response
            };

            return apiResponse;
        }
    }
}
