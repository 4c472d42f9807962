/*
 * Posts client credentials, read from a JSON token, as a form-encoded body to the secretRotation
 * endpoint and returns the raw reply. The constructor fixes the endpoint once from the shared base
 * HttpClient. PostAllAsync builds the form, sends it and reports success from the HTTP status code
 * alone.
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
    public class RotateSecretApiClient : BaseSpectrumApiClient, IApiClient
    {
        private readonly string _endpoint;

        public RotateSecretApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            // Plain string concatenation, so the base address must end with a slash or the path
            // runs into its last segment.
            _endpoint = $"{_httpClient.BaseAddress}secretRotation";
        }

        /// <inheritdoc />
        public async Task<ApiResponse<JToken>> PostAllAsync(JToken credentials, CancellationToken cancellationToken, string authenticationToken = null)
        {
            // credentials must contain ClientId and ClientSecret; if either is missing,
            // SelectToken returns null and ToString throws before anything is sent.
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

            // No Authorization header is set and authenticationToken is ignored; the credentials
            // travel only in the form body.
            var response = await _httpClient.SendAsync(request, cancellationToken);

            string responseJson = await response.Content.ReadAsStringAsync();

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
