/*
 * Turns a queued payroll-tax change into a POST to the employee API's UpdateTax endpoint under the
 * parent name employeePayrollTaxImports. The handler lifts the company and employee codes out of
 * the input's __key object, deserializes the result, fetches a company-scoped token and posts. It
 * returns either a plain success flag with cache changes, or the outcome GetFailedOutcome builds
 * from the error response via CreateErrorObject.
 */
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Employees;
using Velrilin.Attachments.Spectrum.Extensions;
using System.Collections.Generic;
using Velrilin.Attachments.Spectrum.Api.V1.Models;
using Velrilin.Attachments.Spectrum.Api.Models.Token;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.change_v2
{
    public class UpdatePrTaxEmployeeV2ActionHandler : BaseEmployeeActionHandler
    {
        private const string ERRORS_TOKEN = "errors";
        private const string ERROR_SOURCE = "Spectrum REST API";
        private readonly EmployeesReqApiClient _employeeApi;
        public UpdatePrTaxEmployeeV2ActionHandler(ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig, IPrActionHandlerClient actionHandlerClient,
            IEmployeeDataReader employeeDataReader, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) :
            base(logger, spectrumSystemConfig, actionHandlerClient, employeeDataReader, apiClientResolver, serviceConfig)
        {
            // The endpoint and parent name set here apply to every action this handler posts.
            _employeeApi = apiClientResolver.GetApiClientByName("PR_EMPLOYEE_API ") as EmployeesReqApiClient;
            _employeeApi.SetEndpoint(EmployeesReqApiClient.ActionEnum.UpdateTax);
            _employeeApi.SetParentJsonName("employeePayrollTaxImports");
        }
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var jsonObject = JObject.Parse(actionInstance.InputJson);
                // If the input has no __key object, the indexing below throws and the catch turns
                // it into an Unexpected Error outcome.
                var keyJToken = jsonObject.SelectToken("__key");
                // Key values overwrite any top-level Company_Code or Employee_Code. The key
                // therefore decides which employee is changed and which company's token is
                // requested.
                jsonObject["Company_Code"] = keyJToken["Company_Code"].Value<string>();
                jsonObject["Employee_Code"] = keyJToken["Employee_Code"].Value<string>();
                // __key and other undeclared properties are dropped here, and bank, deposit and
                // tax fields absent from the input are posted as empty strings.
                var employee = jsonObject.ToObject<UpdatePrTaxEmployeeV2Request>();
                var tokenResult = await GetAuthenticationToken(employee.Company_Code, cancellationToken);
                // Stops before any request when the token cannot be obtained.
                if (tokenResult.GetErrorResult() != null)
                {
                    return QueuedActionHandlerOutcome.Failed(tokenResult.GetErrorResult());
                }
                var apiResponse = await _employeeApi.PostAllAsync(JObject.FromObject(employee), cancellationToken, tokenResult.AccessToken);
                var cacheChanges = GetCacheChanges(employee.Company_Code, employee.Employee_Code);
                // Success returns only a success flag. Cache changes are built after every
                // completed post but attached only to success.
                return apiResponse.IsSuccessful ? QueuedActionHandlerOutcome.Successful(new {success = true}, cacheChanges) : GetFailedOutcome(apiResponse);
            }
            catch (Exception exception)
            {
                // Exceptions from parsing, key lookup, token fetching or posting surface as a
                // failed outcome carrying the exception's source and message.
                var actionErrorResponseV1 = new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                    {
                        new()
                        {
                            Source = new List<string>(){exception.Source},
                            Text = exception.Message
                        }
                    }
                };
                return QueuedActionHandlerOutcome.Failed(actionErrorResponseV1);
            }
        }
        /// <summary>
        /// Always yields one error. If the body is a JSON object with an errors property, that
        /// value is wrapped; any other object is wrapped whole. If conversion to a JObject throws,
        /// as for an array body, the raw body is wrapped after logging.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(ApiResponse<JToken> apiResponse)
        {
            var errorResponse = apiResponse.ResponseMessage.CreateErrorResponse();
            try
            {
                var responseObject = JObject.FromObject(apiResponse.ResponseObject);

                errorResponse.Errors = new List<Spectrum.Api.V1.Models.Error>()
                {
                    responseObject.SelectToken(ERRORS_TOKEN) != null
                        ? CreateErrorObject(responseObject.SelectToken(ERRORS_TOKEN))
                        : CreateErrorObject(responseObject)
                };
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                errorResponse.Errors = new List<Spectrum.Api.V1.Models.Error>()
                {
                    CreateErrorObject(apiResponse.ResponseObject)
                };
            }
            return QueuedActionHandlerOutcome.Failed(errorResponse);
        }
        private static Spectrum.Api.V1.Models.Error CreateErrorObject(object errorObject)
        {
            // Every error gets the same text and source, with the response payload nested under an
            // errorObject property of Details.
            return new Spectrum.Api.V1.Models.Error()
            {
                Text = "Change PR Employee Payroll Tax API Error",
                Source = new List<string>() { ERROR_SOURCE },
                Details = new { errorObject }
            };
        }
    }
}
