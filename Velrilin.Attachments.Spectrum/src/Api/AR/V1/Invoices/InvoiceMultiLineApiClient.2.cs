/*
 * Posts a JSON batch unchanged to the customer/invoice path under the base address and returns the
 * status, both messages and the parsed body in an ApiResponse. The company code of the first
 * record under arInvoices feeds the default authorization header when no bearer token is passed.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.Api.AR.V1.Invoices
{
    public class InvoiceMultiLineApiClient : BaseSpectrumApiClient, IApiClient {

        private readonly string _endpoint;

        public InvoiceMultiLineApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger)
            : base(httpClientFactory, spectrumSystemConfig, logger) {
            _endpoint = $"{_httpClient.BaseAddress}customer/invoice";
        }

        public async Task<ApiResponse<JToken>> PostAllAsync(JToken arInvoices, CancellationToken cancellationToken, string authenticationToken) {

            // The property lookup is case-sensitive, so a payload keyed APInvoices or ARInvoices
            // throws rather than matching. An empty array throws as well.
            var companyCode = arInvoices["arInvoices"][0].Value<string>("Company_Code");
            StringContent content = new StringContent(JsonConvert.SerializeObject(arInvoices), Encoding.UTF8, "application/json");
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, _endpoint) { Content = content };

            if (string.IsNullOrEmpty(authenticationToken)) {
                AddAuthorizationHeader(requestMessage.Headers, companyCode);
            } else {
                requestMessage.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }

            var result = await _httpClient.SendAsync(requestMessage, cancellationToken);
            // Read before returning so the body is parsed even on failure; callers decide on
            // IsSuccessful.
            var responseString = await result.Content.ReadAsStringAsync();

            return new ApiResponse<JToken>() {
                IsSuccessful = result.IsSuccessStatusCode,
                RequestObject = arInvoices,
                RequestMessage = requestMessage,
                ResponseObject = GetJObjectResponseContent(responseString),
                ResponseMessage = result
            };
        }
    }

}
