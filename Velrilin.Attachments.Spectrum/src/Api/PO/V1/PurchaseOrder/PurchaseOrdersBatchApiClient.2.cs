/*
 * Posts a batch of purchase orders as JSON to the purchaseOrders endpoint and returns the reply
 * parsed as a JSON object. The bearer token is used when the caller supplies one. Otherwise the
 * base class adds the header keyed by the company code of the first order in the batch. A
 * non-object reply is wrapped under an Exception property, and success comes from the HTTP status
 * alone.
 */
using System;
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
    public class PurchaseOrdersBatchApiClient : BaseSpectrumApiClient, IApiClient
    {
        private readonly string _endpoint;

        public PurchaseOrdersBatchApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}purchaseOrders";
        }

        /// <inheritdoc />
        public async Task<ApiResponse<JToken>> PostAllAsync(JToken purchaseOrdersBatch, CancellationToken cancellationToken, string authenticationToken)
        {
            // The payload must hold a purchaseOrders array with at least one item carrying
            // Company_Code; a missing key or an empty array throws before sending.
            string companyCode = purchaseOrdersBatch["purchaseOrders"][0]["Company_Code"].ToString();

            var content = new StringContent(JsonConvert.SerializeObject(purchaseOrdersBatch), Encoding.UTF8, "application/json");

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

            var apiResponse = new ApiResponse<JToken>()
            {
                IsSuccessful = response.IsSuccessStatusCode,
                ResponseObject = GetResponseJson(responseJson),
                ResponseMessage = response,
                RequestMessage = request,
                RequestObject = purchaseOrdersBatch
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
                // Invalid JSON or a non-object reply lands here; a text body such as Bad Gateway
                // becomes {"Exception":"Bad Gateway"}.
                responseJson = JObject.FromObject(new { Exception = data });
            }

            return responseJson;
        }
    }
}
