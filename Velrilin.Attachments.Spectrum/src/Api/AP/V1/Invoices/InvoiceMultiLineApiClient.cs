/*
 * Sends a batch of AP invoices as one JSON POST and wraps the HTTP outcome in an ApiResponse. Each
 * instance keeps two pieces of mutable state: the target URL and the JSON property that holds the
 * invoice array. The constructor sets both for adding invoices, and SetEndpoint switches them
 * together, so SetEndpoint must run before PostAllAsync when the hold-flag update is wanted.
 * Because this state lives on the instance, one client serves one action at a time.
 */
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Api.AP.V1.Invoices
{
    public class InvoiceMultiLineApiClient : BaseSpectrumApiClient, IApiClient
    {
        private string _endpoint;
        /// <summary>
        /// Property name under which PostAllAsync looks for the invoice array; it has to belong to
        /// the same action as _endpoint.
        /// </summary>
        private string INVOICES_ARRAY_TOKEN;

        public enum ActionEnum {Add, Set}
      
        public InvoiceMultiLineApiClient(
            IHttpClientFactory httpClientFactory, 
            SpectrumSystemConfig spectrumSystemConfig,
            ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}vendor/invoice";
            INVOICES_ARRAY_TOKEN = "APInvoices";
        }
        public void SetEndpoint(ActionEnum action)
        {
            string endpointPath;

            switch (action)
            {
                case ActionEnum.Add:
                    endpointPath = "vendor/invoice";
                    INVOICES_ARRAY_TOKEN = "APInvoices";
                    break;
                case ActionEnum.Set:
                    endpointPath = "vendorInvoice/updateAPInvoiceHoldFlag";
                    INVOICES_ARRAY_TOKEN = "aPInvoiceHoldFlagImports";
                    break;
                default:
                    endpointPath = "";
                    INVOICES_ARRAY_TOKEN = "";
                    break;
            } 

            // The URL is built by plain string concatenation, so the base address must end with a
            // slash for the path to join correctly; the default branch leaves just the base
            // address and an empty array key.
            _endpoint = $"{_httpClient.BaseAddress}{endpointPath}";
        }
        public async Task<ApiResponse<JToken>> PostAllAsync(JToken apInvoices, CancellationToken cancellationToken, string authenticationToken)
        {
            // Company_Code is read from the first array element even when a token is supplied, so
            // a missing or empty array throws here before any request is sent.
            var companyCode = apInvoices[INVOICES_ARRAY_TOKEN][0].Value<string>("Company_Code");
            var content = new StringContent(JsonConvert.SerializeObject(apInvoices), Encoding.UTF8, "application/json");

            var requestMessage = new HttpRequestMessage(HttpMethod.Post, _endpoint)
            {
                Content = content
            };         

            // With no caller token, the header is left to AddAuthorizationHeader with the company
            // code; otherwise the given token goes out as a Bearer token.
            if (string.IsNullOrEmpty(authenticationToken))
            {
                AddAuthorizationHeader(requestMessage.Headers, companyCode);
            }
            else
            {
                requestMessage.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }
            
            // A non-success status code does not throw here; callers must check IsSuccessful.
            var response = await _httpClient.SendAsync(requestMessage, cancellationToken);

            var responseText = await response.Content.ReadAsStringAsync();

            return new ApiResponse<JToken>
            {
                IsSuccessful = response.IsSuccessStatusCode,
                RequestObject = apInvoices,
                RequestMessage = requestMessage,
                ResponseObject = GetJObjectResponseContent(responseText),
                ResponseMessage = response
            };
        }
    }
}
