/*
 * Posts pre-timecard entries as a JSON array to the timecard/timecards endpoint and returns the
 * reply, parsed as JSON when possible. Authorization uses the caller's bearer token if one is
 * given, otherwise the base class header keyed by the company code of the first entry. Success
 * comes from the HTTP status alone; the parse result only decides whether the reply is kept as a
 * token or as text.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Extensions;

namespace Velrilin.Attachments.Spectrum.Api.PR.V1.PreTimeCards
{
    public class PreTimeCardsApiClient : BaseSpectrumApiClient, IApiClient
    {
        /// <summary>
        /// The value of name child class needs set to a properate value since
        /// this parent need to use this method for every child class
        /// </summary>
        private readonly string _endpoint;

        public PreTimeCardsApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}timecard/timecards";
        }

        /// <summary>
        /// jObject must be a non-empty array whose first item has a companyCode property, camelCase
        /// here unlike the Company_Code read by other clients.
        /// </summary>
        public async Task<ApiResponse<JToken>> PostAllAsync(JToken jObject, CancellationToken cancellationToken, string authenticationToken)
        {
            // Get the companyCode of the first object, shoud be the same for all objects in this request
            var companyCode = jObject[0].Value<string>("companyCode");

            var content = new StringContent(JsonConvert.SerializeObject(jObject), Encoding.UTF8, "application/json");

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

            var response = await _httpClient.SendAsync(request, cancellationToken);

            var responseJson = await response.Content.ReadAsStringAsync();

            // The parse outcome is not used for success, so a 2xx reply with non-JSON text still
            // counts as successful.
            responseJson.TryParseJToken(out JToken responseObject);

            var apiResponse = new ApiResponse<JToken>()
            {
                IsSuccessful = response.IsSuccessStatusCode,
                RequestObject = jObject,
                RequestMessage = request,
                ResponseObject = responseObject  ?? responseJson,
                ResponseMessage = response
            };

            return apiResponse;
        }
    }
}
