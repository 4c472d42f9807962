/*
 * Handles a queued change to an employee's required data by posting to a REST API client instead
 * of the action handler client. The constructor resolves that client by name and sets its endpoint
 * and parent JSON name once for all actions. Each action copies the __key codes into the input,
 * maps it onto AddRequiredEmployeeV2Request, gets a company token and posts the object. A
 * successful post returns a fixed Succeeded flag with cache changes for the key, and a failed post
 * is turned into an error response that carries the API's error body.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Employees;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.change_v2
{
	public class UpdateEmployeeReqV2ActionHandler : BaseEmployeeActionHandler
	{
		private const string ERRORS_TOKEN = "errors";
		private const string ERROR_SOURCE = "Spectrum REST API";

		private readonly EmployeesReqApiClient _employeeApi;

		public UpdateEmployeeReqV2ActionHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IPrActionHandlerClient actionHandlerClient, IEmployeeDataReader employeeDataReader, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, actionHandlerClient, employeeDataReader, apiClientResolver, serviceConfig)
		{
			// The resolved client must be an EmployeesReqApiClient; any other type makes the cast
			// null, and the next call then throws here in the constructor, outside the action's
			// catch.
			_employeeApi = apiClientResolver.GetApiClientByName("PR_EMPLOYEE_API ") as EmployeesReqApiClient;
			_employeeApi.SetEndpoint(EmployeesReqApiClient.ActionEnum.Change);
			_employeeApi.SetParentJsonName("employeeRequiredImports");
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			try
			{
				var updateInput = JObject.Parse(actionInstance.InputJson);
				var keyInput = updateInput.SelectToken("__key");

				// Indexer assignment overwrites any top-level codes already in the input, where
				// Add would throw.
				updateInput["Company_Code"] = keyInput["Company_Code"].Value<string>();
				updateInput["Employee_Code"] = keyInput["Employee_Code"].Value<string>();
				
				var employee = updateInput.ToObject<add_v2.AddRequiredEmployeeV2Request>();

				var tokenResponse = await GetAuthenticationToken(employee.Company_Code, cancellationToken);

				if(tokenResponse.GetErrorResult() != null)
				{
					return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
				}

				var result = await _employeeApi.PostAllAsync(JObject.FromObject(employee), cancellationToken, tokenResponse.AccessToken);
				
				// The cache changes are built from the request's codes before the result is
				// checked, and they are used only on success.
				var emplyeeChanges = GetCacheChanges(employee.Company_Code, employee.Employee_Code);
				
				return result.IsSuccessful ? QueuedActionHandlerOutcome.Successful(new { Succeeded = true }, emplyeeChanges) : GetFailedOutcome(result);
			}
			catch(System.Exception e)
			{
				return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
				{
					Code = "Unexpected Error",
					Errors = new List<ActionError>()
					{
						new ActionError
						{
							Source = new List<string>() { e.Source },
							Text = e.Message
						}
					}
				});
			}
		}

		private QueuedActionHandlerOutcome GetFailedOutcome(ApiResponse<JToken> apiResponse)
		{
			// The error response built from the response message is kept, and only its Errors list
			// is replaced below.
			var errorResult = apiResponse.ResponseMessage.CreateErrorResponse();

			try
			{
				var apiErrors = JObject.FromObject(apiResponse.ResponseObject);

				// When the body has an errors token, only that part is wrapped; otherwise the
				// whole body is wrapped. Either way the list holds exactly one Error.
				var errors = new List<Spectrum.Api.V1.Models.Error> { apiErrors.SelectToken(ERRORS_TOKEN) != null ? CreateErrorObject(apiErrors.SelectToken(ERRORS_TOKEN)) : CreateErrorObject(apiErrors) };

				errorResult.Errors = errors;
			}
			catch(System.Exception e)
			{
				// JObject.FromObject throws when the body is null or does not serialize to a JSON
				// object, such as an array; in that case the raw body is wrapped as it is.
				Logger.Error(e);

				var errors = new List<Spectrum.Api.V1.Models.Error> { CreateErrorObject(apiResponse.ResponseObject) };

				// set the error object
				errorResult.Errors = errors;
			}

			return QueuedActionHandlerOutcome.Failed(errorResult);
		}

		/// <summary>
		/// Each error carries the fixed text and the source constant, with the API content under
		/// erroredObject in Details.
		/// </summary>
		private static Spectrum.Api.V1.Models.Error CreateErrorObject(object errorObject)
		{
			return new Spectrum.Api.V1.Models.Error()
			{
				Text = "Change PR Employee Error",
				Source = new List<string>() { ERROR_SOURCE },
				Details = new { erroredObject = errorObject }
			};
		}
	}
}
