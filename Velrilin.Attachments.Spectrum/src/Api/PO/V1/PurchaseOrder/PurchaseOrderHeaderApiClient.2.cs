/*
 * Sends a purchase-order packing list as JSON to the purchaseOrder/PackingList endpoint and
 * returns the reply parsed as a JSON object. Authorization uses the caller's bearer token when one
 * is given, otherwise the base class header keyed by the company code of the first packing list. A
 * reply that is not a JSON object is wrapped under an Exception property, so callers get an object
 * in every case. Success still rests only on the HTTP status.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.Api.PO.V1.PurchaseOrder
{
    /// <summary>
    /// For Create, use post PO bacth end point. For update, use this api
    /// </summary>
    public class PurchaseOrderHeaderApiClient : BaseSpectrumApiClient, IApiClient
    {
        private readonly string _endpoint;

        public PurchaseOrderHeaderApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}purchaseOrder/PackingList";
        }

        /// <inheritdoc />
        public async Task<ApiResponse<JToken>> PostAllAsync(JToken purchaseOrderPackingList, CancellationToken cancellationToken, string authenticationToken)
        {
            // The payload must hold a purchaseOrdersPackingLists array with at least one item
            // carrying Company_Code; a missing key or an empty array throws here, before any
            // request is built.
            string companyCode = purchaseOrderPackingList["purchaseOrdersPackingLists"][0]["Company_Code"].ToString();

            var content = new StringContent(JsonConvert.SerializeObject(purchaseOrderPackingList), Encoding.UTF8, "application/json");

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

            var responseJson = await response.Content.ReadAsStringAsync();

            // IsSuccessful ignores the body, so a 2xx reply that had to be wrapped still counts as
            // successful.
            var apiResponse = new ApiResponse<JToken>()
            {
                IsSuccessful = response.IsSuccessStatusCode,
                ResponseObject = GetResponseJson(responseJson),
                ResponseMessage = response,
                RequestMessage = request,
                RequestObject = purchaseOrderPackingList
            };

            return apiResponse;
        }

        private static JObject GetResponseJson(string data)
        {
            JObject responseJson;
            try
            {
                responseJson = JObject.Parse(data);
            }
            catch (JsonReaderException)
            {
                // Reached for invalid JSON and for JSON that is not an object; a plain-text body
                // such as Bad Gateway becomes {"Exception":"Bad Gateway"}.
                responseJson = JObject.FromObject(new { Exception = data });
            }

            return responseJson;
        }
    }
}
