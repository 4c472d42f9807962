/*
 * Requests an access token from the connect/token endpoint using the OAuth 2.0 client credentials
 * grant, with the client id and secret read from a JSON token and sent as a form-encoded body. The
 * endpoint is built once in the constructor. PostAllAsync sends the form without any Authorization
 * header and returns the unparsed reply text, taking success from the HTTP status only.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.Api.Authentication
{
    public class TokenApiClient : BaseSpectrumApiClient, IApiClient
    {
        private readonly string _endpoint;

        public TokenApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}connect/token";
        }

        /// <inheritdoc />
        public async Task<ApiResponse<JToken>> PostAllAsync(JToken credentials, CancellationToken cancellationToken, string authenticationToken = null)
        {
            // ClientId and ClientSecret must both be present in credentials; a missing one makes
            // SelectToken return null and ToString throw.
            var body = new Dictionary<string, string>
            {
                { "scope", "spectrumapi" },
                { "grant_type", "client_credentials" },
                { "client_id", credentials.SelectToken("ClientId").ToString() },
                { "client_secret", credentials.SelectToken("ClientSecret").ToString() },
            };
            var request = new HttpRequestMessage(HttpMethod.Post, _endpoint)
            {
                Content = new FormUrlEncodedContent(body)
            };

            var response = await _httpClient.SendAsync(request, cancellationToken);

            string responseJson = await response.Content.ReadAsStringAsync();

            // RequestObject is a JObject copy of the form fields, so it includes the client
            // secret; ResponseObject stays a string rather than parsed JSON.
            var apiResponse = new ApiResponse<JToken>()
            {
                IsSuccessful = response.IsSuccessStatusCode,
                RequestMessage = request,
                RequestObject = JObject.FromObject(body),
                ResponseMessage = response,
                ResponseObject = responseJson,
            };

            return apiResponse;
        }
    }
}
