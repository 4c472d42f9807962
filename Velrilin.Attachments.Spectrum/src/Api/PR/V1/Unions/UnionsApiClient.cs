/*
 * Sends one union record to the payroll union endpoint, wrapped in a one-item array under a
 * caller-chosen property name, and judges success from the status, the body and any error text
 * inside it. SetParentJsonName must be called before PostAllAsync. SetEndpoint has only the Upsert
 * action, which rebuilds the same payroll/union route the constructor sets. Unlike the employee
 * client, the record is sent without any field changes.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Extensions;

namespace Velrilin.Attachments.Spectrum.Api.PR.V1.Unions
{
    public class UnionsApiClient : BaseSpectrumApiClient, IApiClient
    {
        /// <summary>
        /// The value of name child class needs set to a properate value since
        /// this parent need to use this method for every child class
        /// </summary>
        private string _endpoint;
        /// <summary>
        /// Null until SetParentJsonName runs; it wraps the outgoing record and locates the error
        /// list in the reply.
        /// </summary>
        private string _parentJsonName;

        public UnionsApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}payroll/union";
        }

        public void SetParentJsonName(string name)
        {
            _parentJsonName = name;
        }

        public void SetEndpoint(ActionEnum action)
        {
            var actionStr = "";
            switch (action)
            {
                case ActionEnum.Upsert:
                    actionStr = "union";
                    break;
            }
            _endpoint = $"{_httpClient.BaseAddress}payroll/{actionStr}";
        }

        public enum ActionEnum
        {
            Upsert
        }

        /// <summary>
        /// For Unions:
        /// "All other interfaces (Tax Locations, Work Locations, Companies, Supervisors, Employees and Union) will use replace functionality."
        /// </summary>
        /// <param name="jObject"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<ApiResponse<JToken>> PostAllAsync(JToken jObject, CancellationToken cancellationToken, string authenticationToken)
        {
            // jObject must be a JSON object with Company_Code, used only for the fallback
            // authorization.
            var company_code = jObject["Company_Code"].Value<string>();

            // For a parent name X the body becomes {"X":[record]}.
            var input = new JObject(new JProperty(_parentJsonName, new JArray { jObject }));
            var content = new StringContent(input.ToString(), Encoding.UTF8, "application/json");

            var request = new HttpRequestMessage(HttpMethod.Post, _endpoint)
            {
                Content = content
            };

            // A null or empty token falls back to authorization by company code.
            if (string.IsNullOrEmpty(authenticationToken))
            {
                AddAuthorizationHeader(request.Headers, company_code);
            }
            else
            {
                request.Headers.Add("Authorization", "Bearer " + authenticationToken);
            }
            
            var response = await _httpClient.SendAsync(request, cancellationToken);

            var data = await response.Content.ReadAsStringAsync();

            var isSuccessful = response.IsSuccessStatusCode;

            // A body that does not parse as JSON marks the call failed regardless of status.
            if (!data.TryParseJToken(out JToken parsedData))
            {
                isSuccessful = false;
            }

            var errMessage = string.Empty;
            // An object reply is checked for Error_Message on the first item under the parent
            // name. A scalar counts as an error only if it contains Unauthorized:. Any other shape
            // makes the raw body the error.
            if (parsedData is JObject body)
            {
                if (body[_parentJsonName] is JArray errItems && errItems.Count > 0 && errItems[0] is JObject errItem)
                {
                    errMessage = errItem["Error_Message"]?.Value<string>();
                }
            }
            else if (parsedData is JValue errValue)
            {
                if (errValue.ToString().Contains("Unauthorized:"))
                {
                    errMessage = errValue.Value<string>();
                }
            }
            else
            {
                errMessage = data;
            }

            // Success needs a 2xx status, a parsed body and an empty or null error message; a 2xx
            // array reply still fails because its raw body becomes the error.
            isSuccessful = isSuccessful && string.IsNullOrEmpty(errMessage);

            // ResponseObject falls back to the raw text when parsing yielded nothing.
            return new ApiResponse<JToken>
            {
                IsSuccessful = isSuccessful,
                RequestObject = input,
                RequestMessage = request,
                ResponseObject = parsedData ?? data,
                ResponseMessage = response
            };
        }
    }
}
