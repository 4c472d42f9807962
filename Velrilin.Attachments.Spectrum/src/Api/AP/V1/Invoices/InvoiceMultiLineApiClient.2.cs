/*
 * Posts a JSON batch to one of two endpoints under the HTTP client's base address and returns the
 * HTTP outcome in an ApiResponse. SetEndpoint rewrites both the URL and the name of the JSON array
 * that PostAllAsync reads the company code from, so the action must be set before posting, and it
 * stays in force for later calls on the same instance.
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

namespace Velrilin.Attachments.Spectrum.Api.AP.V1.Invoices
{
    public class InvoiceMultiLineApiClient : BaseSpectrumApiClient, IApiClient
    {
        private string _endpoint;
        private string INVOICES_ARRAY_TOKEN;

        public InvoiceMultiLineApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger)
            : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            // Starts in the Add state. The base address is joined as plain text, so it needs a
            // trailing "/" to keep it apart from the path.
            _endpoint = $"{_httpClient.BaseAddress}vendor/invoice";
            INVOICES_ARRAY_TOKEN = "APInvoices";
        }

        public void SetEndpoint(ActionEnum action)
        {
            string endpoint;
            switch (action)
            {
                case ActionEnum.Add:
                    endpoint = "vendor/invoice";
                    INVOICES_ARRAY_TOKEN = "APInvoices";
                    break;

                case ActionEnum.Set:
                    endpoint = "vendorInvoice/updateAPInvoiceHoldFlag";
                    INVOICES_ARRAY_TOKEN = "aPInvoiceHoldFlagImports";
                    break;

                default:
                    // Other values leave the URL as the bare base address and the array name
                    // empty.
                    endpoint = "";
                    INVOICES_ARRAY_TOKEN = "";
                    break;
            }

            _endpoint = $"{_httpClient.BaseAddress}{endpoint}";
        }

        public async Task<ApiResponse<JToken>> PostAllAsync(JToken apInvoices, CancellationToken cancellationToken, string authenticationToken)
        {

            // Reads the first record even when a bearer token is given, so a missing or empty
            // array throws before any request is built.
            var companyCode = apInvoices[INVOICES_ARRAY_TOKEN][0].Value<string>("Company_Code");
            StringContent content = new StringContent(JsonConvert.SerializeObject(apInvoices), Encoding.UTF8, "application/json");
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, _endpoint) { Content = content };

            if (string.IsNullOrEmpty(authenticationToken))
            {
                AddAuthorizationHeader(requestMessage.Headers, companyCode);
            }
            else
            {
                requestMessage.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }

            // A non-success status code does not throw here; IsSuccessful carries the outcome
            // instead.
            var result = await _httpClient.SendAsync(requestMessage, cancellationToken);
            var responseString = await result.Content.ReadAsStringAsync();

            return new ApiResponse<JToken>()
            {
                IsSuccessful = result.IsSuccessStatusCode,
                RequestObject = apInvoices,
                RequestMessage = requestMessage,
                ResponseObject = GetJObjectResponseContent(responseString),
                ResponseMessage = result
            };
        }

        public enum ActionEnum
        {
            Add,
            Set
        }
    }

}
