/*
 * Posts a purchase-order packing list to the purchaseOrder/PackingList endpoint and returns an
 * ApiResponse holding the request, the response and its body. When no bearer token is given,
 * PostAllAsync authorizes through the base class using the company code of the first
 * purchaseOrdersPackingLists entry. GetResponseJson turns the reply text into a JObject and wraps
 * text that cannot be parsed as one in an ErrorMessage, so callers always get an object back.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.Api.PO.V1.PurchaseOrder
{
    public class PurchaseOrderHeaderApiClient : BaseSpectrumApiClient, IApiClient
    {
        private readonly string _endpoint;

        public PurchaseOrderHeaderApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, GnetLogger.ILogger logger)
            :
            base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}purchaseOrder/PackingList";
        }

        public async Task<ApiResponse<JToken>> PostAllAsync(JToken purchaseOrderPackingList, CancellationToken cancellationToken, string authenticationToken)
        {
            // ToString on the indexed token throws if the array is missing or empty, or if its
            // first entry lacks Company_Code. This runs before the token check, so it throws even
            // when a bearer token is given.
            var companyCode = purchaseOrderPackingList["purchaseOrdersPackingLists"][0]["Company_Code"].ToString();
            var content = new StringContent(JsonConvert.SerializeObject(purchaseOrderPackingList), Encoding.UTF8, "application/json");

            var request = new HttpRequestMessage(HttpMethod.Post, _endpoint)
            {
                Content = content,
            };

            // A null or empty token triggers the base class's company-code authorization.
            if (string.IsNullOrEmpty(authenticationToken))
            {
                AddAuthorizationHeader(request.Headers, companyCode);
            }
            else
            {
                request.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }

            HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);
            // The body is read whatever the status so that failures keep their reply text.
            var stringResult = await response.Content.ReadAsStringAsync();

            // IsSuccessful comes only from the HTTP status; a 2xx reply with an error body still
            // counts as success.
            return new ApiResponse<JToken>
            {
                IsSuccessful = response.IsSuccessStatusCode,
                ResponseObject = GetResponseJson(stringResult),
                ResponseMessage = response,
                RequestMessage = request,
                RequestObject = purchaseOrderPackingList
            };
        }

        /// <summary>
        /// This falls back instead of throwing. A plain-text or HTML error reply, which
        /// JObject.Parse rejects with a JsonReaderException, is wrapped as
        /// ErrorMessage&lt;string&gt; and serialized to a JObject.
        /// </summary>
        private static JObject GetResponseJson(string data)
        {
            try
            {
                return JObject.Parse(data);
            }
            catch(JsonReaderException)
            {
                return JObject.FromObject(new ErrorMessage<string>(data));
            }
        }
    }
}
