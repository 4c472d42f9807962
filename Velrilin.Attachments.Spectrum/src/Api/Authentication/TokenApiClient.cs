/*
 * Obtains an access token through the OAuth 2.0 client-credentials grant. It posts a form-encoded
 * body to the connect/token endpoint, holding the scope, the grant type, and the client id and
 * secret taken from the credentials token, then returns the raw reply in an ApiResponse. The
 * authenticationToken argument is ignored.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Api.Authentication
{
    public class TokenApiClient : BaseSpectrumApiClient, IApiClient
    {
        private readonly string _endpoint;

        public TokenApiClient(
            IHttpClientFactory httpClientFactory, 
            SpectrumSystemConfig spectrumSystemConfig,
            ILogger logger
            ) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}connect/token";
        }

        public async Task<ApiResponse<JToken>> PostAllAsync(JToken credentials, CancellationToken cancellationToken, string authenticationToken = null)
        {
            // credentials must contain ClientId and ClientSecret; if either is absent, SelectToken
            // returns null and ToString throws.
            var body = new Dictionary<string, string>
            {
                { "scope", "spectrumapi" },
                { "grant_type", "client_credentials" },
                { "client_id", credentials.SelectToken("ClientId").ToString() },
                { "client_secret", credentials.SelectToken("ClientSecret").ToString() }
            };

            var requestMessage = new HttpRequestMessage(HttpMethod.Post, _endpoint)
            {
                Content = new FormUrlEncodedContent(body)
            };

            var response = await _httpClient.SendAsync(requestMessage, cancellationToken);
            var content = await response.Content.ReadAsStringAsync();

            // The reply text is stored as a string value and is not parsed into JSON, and a failed
            // status does not throw.
            return new ApiResponse<JToken>
            {
                IsSuccessful = response.IsSuccessStatusCode,
                RequestMessage = requestMessage,
                RequestObject = JObject.FromObject(body),
                ResponseMessage = response,
                ResponseObject = content
            };
        }
    }
}
