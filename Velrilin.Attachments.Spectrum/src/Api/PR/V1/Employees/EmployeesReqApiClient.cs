/*
 * Posts a single employee record, wrapped in a named array, to one of three employee endpoints.
 * Success is judged from both the HTTP status and the reply body. Callers configure the instance
 * first: SetParentJsonName chooses the wrapper property and SetEndpoint chooses the path, and both
 * values persist across later PostAllAsync calls on the same instance. For the
 * employeeRequiredImports wrapper, PostAllAsync normalizes dates and null fields before sending,
 * and it counts the call as successful only when no error message is found in the reply.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Spectrum.Extensions;

namespace Velrilin.Attachments.Spectrum.Api.PR.V1.Employees;

public class EmployeesReqApiClient : BaseSpectrumApiClient, IApiClient
{
    /// <summary>
    /// This field is not readonly because SetEndpoint replaces it after construction; the
    /// constructor's default is the addRequiredFields path.
    /// </summary>
    private string _endpoint;
    /// <summary>
    /// It stays null until SetParentJsonName is called. PostAllAsync uses it both as the wrapper
    /// property name and to find the result array in the reply, so it must be set first.
    /// </summary>
    private string? _parentJsonName;

    public EmployeesReqApiClient(IHttpClientFactory httpClientFactory, SpectrumSystemConfig spectrumSystemConfig, GnetLogger.ILogger logger)
        :
        base(httpClientFactory, spectrumSystemConfig, logger)
    {
        _endpoint = $"{_httpClient.BaseAddress}employee/addRequiredFields";
    }

    public void SetParentJsonName(string name)
    {
        _parentJsonName = name;
    }

    /// <summary>
    /// Maps Add, Change and UpdateTax to their paths; any other value leaves the path empty, giving
    /// a URL that ends in 'employee/'.
    /// </summary>
    public void SetEndpoint(ActionEnum action)
    {

        var actionString = "";
        if (action == ActionEnum.Add)
        {
            actionString = "addRequiredFields";
        }
        if (action == ActionEnum.Change)
        {
            actionString = "updateRequiredFields";
        }
        if (action == ActionEnum.UpdateTax)
        {
            actionString = "payrolltaximports";
        }
        _endpoint = $"{_httpClient.BaseAddress}employee/{actionString}";
    }
    public async Task<ApiResponse<JToken>> PostAllAsync(JToken jObject,  CancellationToken cancellationToken, string authenticationToken)
    {
        // The payload is one employee object, so Company_Code is read from its top level rather
        // than from an array entry.
        var companyCode = jObject["Company_Code"].Value<string>();

        // Only the employeeRequiredImports wrapper gets the date fixes and null replacements, and
        // these edit the caller's object in place. Other wrappers are sent unchanged.
        if (_parentJsonName == "employeeRequiredImports")
        {
            jObject.FixDateFormat("Termination_Date_List3");
            jObject.FixDateFormat("Effective_Date");
            jObject.FixDateFormat("Hire_Date_List1");
            jObject.FixDateFormat("Rehire_Date_List2");
            
            // empty string for required fields
            var employeeSuffixValue = jObject?["Employee_Suffix"] as JValue;
            // Only an explicit JSON null becomes an empty string. An absent property fails the 'as
            // JValue' cast and stays absent, and a non-null value is kept.
            if (employeeSuffixValue != null && employeeSuffixValue.Value == null)
                jObject!["Employee_Suffix"] = "";
            var standardWorkHoursValue = jObject!["Standard_Work_Hours"] as JValue;
            if (standardWorkHoursValue != null && standardWorkHoursValue.Value == null)
                jObject!["Standard_Work_Hours"] = "";
            var empForeignValue = jObject!["Emp_Foreign"] as JValue;
            if (empForeignValue != null && empForeignValue.Value == null)
                jObject!["Emp_Foreign"] = "";

        }
        
        // For example, with the name employeeRequiredImports the body becomes
        // {"employeeRequiredImports":[{...the employee...}]}.
        var input = new JObject(new JProperty(_parentJsonName, new JArray { jObject }));
        var content = new StringContent(input.ToString(), Encoding.UTF8, "application/json");

        var request = new HttpRequestMessage(HttpMethod.Post, _endpoint)
        {
            Content = content,
        };

        if (string.IsNullOrEmpty(authenticationToken))
        {
            AddAuthorizationHeader(request.Headers, companyCode);
        }
        else
        {
            request.Headers.Add("Authorization", "Bearer " + authenticationToken);
        }

        HttpResponseMessage response = await _httpClient.SendAsync(request, cancellationToken);
        var stringResult = await response.Content.ReadAsStringAsync();
        // The status starts from the HTTP result and can only be lowered by the body checks below.
        var status = response.IsSuccessStatusCode;

        // validate result
        if (!stringResult.TryParseJToken(out var jsont))
            status = false;

        // Some errors don't have right status code
        var validationErrorMessage = string.Empty;
        {
            // An object reply is expected to echo the wrapper name with one result per record. The
            // first result's Error_Message, if non-empty, marks the call as failed.
            if (jsont is JObject responseObject)
            {
                if (responseObject?[_parentJsonName] is JArray jArray)
                {
                    if (jArray.Count > 0)
                    {
                        // Get error message
                        if (jArray[0] is JObject attachmentResult)
                        {
                            validationErrorMessage =
                                attachmentResult["Error_Message"]?.Value<string>();
                        }
                    }
                }
            }
            else if (jsont is JValue jValue)
            {
                // A bare string reply counts as an error only when it contains 'Unauthorized:';
                // other strings leave the message empty.
                if (jValue.ToString().Contains("Unauthorized:"))
                {
                    validationErrorMessage = jValue.Value<string>();
                }
            }
            else
            {
                // Any other reply, such as a JSON array, stores the raw text as the error, so the
                // call fails.
                validationErrorMessage = stringResult;
            }
        }
        
        // For example, a 200 reply of {"employeeRequiredImports":[{"Error_Message":"Invalid"}]}
        // ends false, while a 200 reply whose Error_Message is null or empty ends true.
        if (status && string.IsNullOrEmpty(validationErrorMessage))
        {
            status = true;
        }
        else
        {
            status = false;
        }

        // RequestObject is the wrapped body that was actually sent, not the bare employee.
        // ResponseObject falls back to the raw text, converted to a JValue, when no token was
        // parsed.
        return new ApiResponse<JToken>
        {
            IsSuccessful = status,
            RequestObject = input,
            RequestMessage =  request,
            ResponseObject = jsont ?? stringResult,
            ResponseMessage = response
        };
    }

    /// <summary>
    /// Selects which path SetEndpoint builds.
    /// </summary>
    public enum ActionEnum
    {
        Add,
        Change,
        UpdateTax,
    }
}
