/*
 * Sets up a client for the customer_bill_to/add endpoint, taking its URL from the HTTP client that
 * BaseSpectrumApiClient builds from the factory and system config.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;

namespace Velrilin.Attachments.Spectrum.Api.AR.V1.CustomerBillTo;
public class CustomerBilltoApiClient : BaseSpectrumApiClient, IApiClient
{
    private readonly string _endpoint;

    public CustomerBilltoApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, GnetLogger.ILogger logger)
        :
        base(httpClientFactory, spectrumSystemConfig, logger)
    {
        _endpoint = $"{_httpClient.BaseAddress}customer_bill_to/add";
    }
}
