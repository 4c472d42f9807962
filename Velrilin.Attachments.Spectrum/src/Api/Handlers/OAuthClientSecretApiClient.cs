/*
 * Sends a JSON body as a PUT to the secret route of one OAuth client on the portal's HTTP client,
 * then wraps the request and the response in an ApiResponse.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.Api.Handlers
{
    /// <summary>
    /// Saves a rotated client secret on the OAuth client of a connection, through the portal client
    /// as SystemConfigurationApiClient saves a whole system configuration.
    /// </summary>
    public class OAuthClientSecretApiClient : BaseSpectrumApiClient
    {
        private readonly HttpClient _clientPortal;

        public OAuthClientSecretApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _clientPortal = httpClientFactory.CreateClient("VelrilinPortal");
        }

        public async Task<ApiResponse<JToken>> PutSecret(Guid oAuthClientId, JObject body, CancellationToken cancellationToken)
        {
            // The base address has its trailing slash trimmed so that joining it with "/api/..."
            // gives no double slash.
            var request = new HttpRequestMessage(HttpMethod.Put, $"{_clientPortal.BaseAddress?.ToString().TrimEnd('/')}/api/OAuthClients/{oAuthClientId}/Secret")
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };

            var response = await _clientPortal.SendAsync(request, cancellationToken);
            // The body is read whatever the status code, so a failed call still returns the
            // server's text.
            var responseJson = await response.Content.ReadAsStringAsync();

            // A non-success status does not throw; callers must check IsSuccessful. The raw
            // response string becomes a string JToken, not parsed JSON.
            return new ApiResponse<JToken>
            {
                IsSuccessful = response.IsSuccessStatusCode,
                RequestMessage = request,
                RequestObject = body,
                ResponseMessage = response,
                ResponseObject = responseJson
            };
        }
    }
}
