/*
 * Turns a queued add-employee action into one POST to the payroll employee API and maps the reply
 * to a queued outcome. The constructor points the resolved employee client at the Add endpoint
 * under the parent JSON name employeeRequiredImports. The action handler then deserializes the
 * input, fetches a company-scoped token and posts. It returns success with cache changes, or
 * passes the failed response to GetFailedOutcome, which wraps it through CreateErrorObject.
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

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.add_v2
{
    public class AddRequiredEmployeeV2ActionHandler : BaseEmployeeActionHandler
    {
        /// <summary>
        /// Names the property of a failed response body whose value, when present, is reported
        /// instead of the whole body.
        /// </summary>
        private const string ERRORS_TOKEN = "errors";
        private const string ERROR_SOURCE = "Spectrum REST API";
        private readonly EmployeesReqApiClient _employeeApi;
        public AddRequiredEmployeeV2ActionHandler(ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig, IPrActionHandlerClient actionHandlerClient,
            IEmployeeDataReader employeeDataReader, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) :
            base(logger, spectrumSystemConfig, actionHandlerClient, employeeDataReader, apiClientResolver, serviceConfig)
        {
            // The endpoint and parent name are set once here, so every action this handler runs
            // posts the same way.
            _employeeApi = apiClientResolver.GetApiClientByName("PR_EMPLOYEE_API ") as EmployeesReqApiClient;
            _employeeApi.SetEndpoint(EmployeesReqApiClient.ActionEnum.Add);
            _employeeApi.SetParentJsonName("employeeRequiredImports");
        }
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Undeclared input properties are dropped by this round trip. Omitted nullable
                // fields are posted as null, and the legal name and date list fields are posted as
                // empty strings.
                var employee = JObject.Parse(actionInstance.InputJson).ToObject<AddRequiredEmployeeV2Request>();
                var tokenResult = await GetAuthenticationToken(employee.Company_Code, cancellationToken);
                // A token error ends the action before any request is sent.
                if (tokenResult.GetErrorResult() != null)
                {
                    return QueuedActionHandlerOutcome.Failed(tokenResult.GetErrorResult());
                }
                var apiResponse = await _employeeApi.PostAllAsync(JObject.FromObject(employee), cancellationToken, tokenResult.AccessToken);
                // Cache changes are built whether or not the post succeeded, but only the
                // successful outcome carries them.
                var cacheChanges = GetCacheChanges(employee.Company_Code, employee.Employee_Code);
                // A successful add reports the company and employee codes it was posted with.
                var outcomeData = new { employee.Company_Code, employee.Employee_Code };
                return apiResponse.IsSuccessful ? QueuedActionHandlerOutcome.Successful(outcomeData, cacheChanges) : GetFailedOutcome(apiResponse);
            }
            catch (Exception exception)
            {
                // Any exception from parsing, token lookup or posting becomes a failed outcome
                // carrying the exception source and message, instead of propagating.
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
        /// Always produces exactly one error. For a body like {"errors":[...]}, the errors value is
        /// wrapped; any other object body is wrapped whole. If the body is not a JSON object,
        /// JObject.FromObject throws and the raw body is wrapped after logging.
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
        /// <summary>
        /// Details is an anonymous object, so the payload serializes under an errorObject property.
        /// </summary>
        private static Spectrum.Api.V1.Models.Error CreateErrorObject(object errorObject)
        {
            return new Spectrum.Api.V1.Models.Error()
            {
                Text = "Add PR Employee Error",
                Source = new List<string>() { ERROR_SOURCE },
                Details = new { errorObject }
            };
        }
    }
}
