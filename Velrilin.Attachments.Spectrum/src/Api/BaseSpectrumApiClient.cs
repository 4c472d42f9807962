/*
 * Serves as a base for Spectrum HTTP clients. It takes a named HttpClient from the factory, builds
 * a Basic authorization header from a company's stored config, and turns response text into a
 * JToken even when the text is not a JSON object.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Velrilin.Attachments.Spectrum.Api
{
    public abstract class BaseSpectrumApiClient : DataExchangeActionHandlerClientBase
    {
        protected readonly HttpClient _httpClient;

        protected BaseSpectrumApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) 
            : base(spectrumSystemConfig, logger)
        {
            _httpClient = httpClientFactory.CreateClient("SpectrumApi");
        }

        protected virtual void AddAuthorizationHeader(HttpRequestHeaders headers, string companyCode)
        {
            var spectrumCompanyConfig = GetSpectrumCompanyConfig(companyCode);
            // Uses the config's code, not the argument; code "01" with ID "abc" encodes "01:abc"
            // as "MDE6YWJj".
            var encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(spectrumCompanyConfig.CompanyCode + ":" + spectrumCompanyConfig.AuthorizationId));
            headers.Add("Authorization", "Basic " + encoded);
        }

        protected virtual JToken GetJObjectResponseContent(string responseContent)
        {
            JToken responseJson;
            try
            {
                responseJson = JObject.Parse(responseContent);
            }
            catch
            {
                // Any parse failure, such as plain text or a JSON array, yields {"message":
                // rawText}, so callers always receive an object.
                responseJson = new JObject();
                responseJson["message"] = responseContent;
            }

            return responseJson;
        }
    }
}
