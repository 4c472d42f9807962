/*
 * Sends a single employee record to one of the employee endpoints, wrapped in a one-item array
 * under a caller-chosen property name, and judges success from the status, the body and any error
 * text inside it. Callers must call SetParentJsonName before PostAllAsync, and also SetEndpoint if
 * the default addRequiredFields route is not wanted. Both settings live in fields, so an instance
 * posts with whatever was set last. When the parent name is employeeRequiredImports, the record's
 * date fields and some null fields are adjusted before sending.
 */
using System;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Extensions;

namespace Velrilin.Attachments.Spectrum.Api.PR.V1.Employees
{
    //handle employees Required - future import tax data
    public class EmployeesReqApiClient : BaseSpectrumApiClient, IApiClient
    {
        /// <summary>
        /// The value of name child class needs set to a properate value since
        /// this parent need to use this method for every child class
        /// </summary>
        private string _endpoint;
        /// <summary>
        /// This name both wraps the outgoing record and locates the error list in the reply; it is
        /// null until SetParentJsonName runs.
        /// </summary>
        private string _parentJsonName;

        public EmployeesReqApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(httpClientFactory, spectrumSystemConfig, logger)
        {
            _endpoint = $"{_httpClient.BaseAddress}employee/addRequiredFields";
        }

        public void SetParentJsonName(string name)
        {
            _parentJsonName = name;
        }

        /// <summary>
        /// Rebuilds the endpoint from the base address; for example, UpdateTax gives
        /// employee/payrolltaximports under it.
        /// </summary>
        public void SetEndpoint(ActionEnum action)
        {
            var actionStr = "";
            switch (action)
            {
                case ActionEnum.Add:
                    actionStr = "addRequiredFields";
                    break;
                case ActionEnum.Change:
                    actionStr = "updateRequiredFields";
                    break;
                case ActionEnum.UpdateTax:
                    actionStr = "payrolltaximports";
                    break;
            }
            _endpoint = $"{_httpClient.BaseAddress}employee/{actionStr}";
        }

        public enum ActionEnum
        {
            Add,
            Change,
            UpdateTax
        }

        /// <summary>
        /// For Employees:
        /// "All other interfaces (Tax Locations, Work Locations, Companies, Supervisors, Employees and Union) will use replace functionality."
        /// </summary>
        /// <param name="jObject"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<ApiResponse<JToken>> PostAllAsync(JToken jObject, CancellationToken cancellationToken, string authenticationToken)
        {
            // jObject must be a JSON object with Company_Code; the value is used only for the
            // fallback authorization.
            var company_code = jObject["Company_Code"].Value<string>();

            // The null-to-empty assignments below change the caller's token in place, not a copy.
            if (_parentJsonName == "employeeRequiredImports")
            {
                jObject.FixDateFormat("Termination_Date_List3");
                jObject.FixDateFormat("Effective_Date");
                jObject.FixDateFormat("Hire_Date_List1");
                jObject.FixDateFormat("Rehire_Date_List2");

                // Only an explicit JSON null becomes an empty string; a missing property stays
                // absent because the indexer returns null, which is not a JValue.
                if (jObject["Employee_Suffix"] is JValue employeeSuffix && employeeSuffix.Value == null)
                    jObject["Employee_Suffix"] = "";


                if (jObject["Standard_Work_Hours"] is JValue standardWorkHours && standardWorkHours.Value == null)
                    jObject["Standard_Work_Hours"] = "";

                if (jObject["Emp_Foreign"] is JValue empForeign && empForeign.Value == null)
                    jObject["Emp_Foreign"] = "";
            }

            // With the parent name employeeRequiredImports the body becomes
            // {"employeeRequiredImports":[record]}.
            var input = new JObject(new JProperty(_parentJsonName, new JArray { jObject }));
            var content = new StringContent(input.ToString(), Encoding.UTF8, "application/json");

            var request = new HttpRequestMessage(HttpMethod.Post, _endpoint)
            {
                Content = content
            };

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

            // A body that does not parse as JSON marks the call failed even with a 2xx status.
            if (!data.TryParseJToken(out JToken parsedData))
            {
                isSuccessful = false;
            }

            var errMessage = string.Empty;
            // The reply shape decides the error text. For an object, Error_Message is read from
            // the first item under the parent name. A scalar counts only if it contains
            // Unauthorized:. Any other shape makes the whole raw body the error.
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

            // For example, a 200 reply of {"employeeRequiredImports":[{"Error_Message":"Invalid
            // date"}]} ends as failed, while a null or empty Error_Message keeps it successful.
            isSuccessful = isSuccessful && string.IsNullOrEmpty(errMessage);

            // RequestObject is the wrapped input, not the bare record, and ResponseObject falls
            // back to the raw text when parsing gave nothing.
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
