/*
 * Sends a batch of AR invoices as JSON to the customer/invoice endpoint and returns an ApiResponse
 * carrying both the request and the response. PostAllAsync takes the company code from the first
 * entry of the arInvoices array and uses it for base-class authorization when no bearer token is
 * given. Success is judged from the HTTP status only.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.Api.AR.V1.Invoices;
public class InvoiceMultiLineApiClient : BaseSpectrumApiClient, IApiClient
{
    private readonly string _endpoint;

    public InvoiceMultiLineApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, GnetLogger.ILogger logger)
        :
        base(httpClientFactory, spectrumSystemConfig, logger)
    {
        _endpoint = $"{_httpClient.BaseAddress}customer/invoice";
    }

    public async Task<ApiResponse<JToken>> PostAllAsync(JToken arInvoices, CancellationToken cancellationToken, string authenticationToken)
    {
        // The whole batch is authorized with the first entry's company code. A missing or empty
        // arInvoices array throws here, before anything is sent and even if a token is supplied.
        var companyCode = arInvoices["arInvoices"][0].Value<string>("Company_Code");
        var content = new StringContent(JsonConvert.SerializeObject(arInvoices), Encoding.UTF8, "application/json");

        var request = new HttpRequestMessage(HttpMethod.Post, _endpoint)
        {
            Content = content,
        };

        // An empty or null token means authorize by company code; otherwise the token is sent as
        // Bearer.
        if (string.IsNullOrEmpty(authenticationToken))
        {
            AddAuthorizationHeader(request.Headers, companyCode);
        }
        else
        {
            request.Headers.Add("Authorization", "Bearer " + authenticationToken);
        }
        
        HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);
        // The body is read regardless of status so that error details reach the caller.
        var stringResult = await response.Content.ReadAsStringAsync();

        // RequestObject keeps the caller's token as passed, and IsSuccessful reflects only the
        // status code.
        return new ApiResponse<JToken>
        {
            IsSuccessful = response.IsSuccessStatusCode,
            RequestObject = arInvoices,
            RequestMessage = request,
            ResponseObject = GetJObjectResponseContent(stringResult),
            ResponseMessage = response
        };
    }
}
