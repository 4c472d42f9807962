/*
 * Builds one fixed URL, the customer_bill_to/add path under the client's base address, in its
 * constructor and declares no other members.
 */
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;

namespace Velrilin.Attachments.Spectrum.Api.AR.V1.CustomerBillTo
{
    public class CustomerBilltoApiClient : BaseSpectrumApiClient, IApiClient {

        private readonly string _endpoint;

        public CustomerBilltoApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger)
            : base(httpClientFactory, spectrumSystemConfig, logger) {
            _endpoint = $"{_httpClient.BaseAddress}customer_bill_to/add";
        }
    }

}
