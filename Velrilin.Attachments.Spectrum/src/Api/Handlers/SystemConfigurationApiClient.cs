/*
 * Saves a system configuration by posting a JSON body to the portal's
 * SaveConfigurationBySystemIdAndOrganizationId route and returns the raw reply. Unlike the
 * Spectrum clients, it sends through its own HttpClient created from the "VelrilinPortal" named
 * registration. It adds no Authorization header and ignores authenticationToken.
 */
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;


namespace Velrilin.Attachments.Spectrum.Api.Handlers
{
    public class SystemConfigurationApiClient : BaseSpectrumApiClient, IApiClient
    {
        HttpClient clientPortal;
        public SystemConfigurationApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            // This named client's BaseAddress, not the base class's, supplies the host for every
            // request made here.
            clientPortal = httpClientFactory.CreateClient("VelrilinPortal");
        }

        public async Task<ApiResponse<JToken>> PostAllAsync(JToken body, CancellationToken cancellationToken, string authenticationToken = null)
        {
            // The body is serialized again with Json.NET, so a JToken goes out as the JSON text it
            // holds.
            var request = new HttpRequestMessage(HttpMethod.Post, $"{clientPortal.BaseAddress?.ToString() }/api/Systems/SaveConfigurationBySystemIdAndOrganizationId")
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };

            HttpResponseMessage response = await clientPortal.SendAsync(request, cancellationToken);

            string responseJson = await response.Content.ReadAsStringAsync();

            // IsSuccessful follows the HTTP status only; the response body is kept as unparsed
            // text.
            ApiResponse<JToken> apiResponse = new ApiResponse<JToken>
            {
                IsSuccessful = response.IsSuccessStatusCode,
                RequestMessage = request,
                RequestObject = body,
                ResponseMessage = response,
                ResponseObject = responseJson
            };

            return apiResponse;
        }

        public class SystemConfigPostParams
        {
            public int Id { get; set; }

            public object Configuration { get; set; }
        }
    }
}
