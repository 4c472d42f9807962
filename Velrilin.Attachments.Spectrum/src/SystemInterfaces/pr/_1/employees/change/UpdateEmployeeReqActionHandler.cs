/*
 * Handles a queued update of an employee's required data. The codes in __key are copied to the top
 * level of the input JSON, and the whole object is passed to the client's UpdateEmployeeReq with
 * an access token for the company. A token error returns before the client is called. On success
 * the employee is read back to report its key and the upsert cache changes, and any other result
 * or exception becomes a Failed outcome.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.change
{
	public class UpdateEmployeeReqActionHandler : BaseEmployeeActionHandler
	{
		public UpdateEmployeeReqActionHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IPrActionHandlerClient actionHandlerClient, IEmployeeDataReader employeeDataReader, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, actionHandlerClient, employeeDataReader, apiClientResolver, serviceConfig)
		{
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			try
			{
				var updateUdfInput = JObject.Parse(actionInstance.InputJson);

				var keyInput = updateUdfInput.SelectToken("__key");

				// Add throws when the input already carries these codes at the top level, and a
				// missing __key throws when indexed; the catch below turns either case into an
				// Unexpected Error.
				updateUdfInput.Add("Company_Code", keyInput["Company_Code"]);
				updateUdfInput.Add("Employee_Code", keyInput["Employee_Code"]);

				var tokenResponse = await GetAuthenticationToken(keyInput["Company_Code"].ToString(), cancellationToken);

				if(tokenResponse.GetErrorResult() != null)
				{
					return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
				}

				var result = _actionHandlerClient.UpdateEmployeeReq(updateUdfInput, tokenResponse.AccessToken);

				if(result.Succeeded)
				{
					// The employee is read back after the update so that the key and cache changes
					// come from stored data.
					var employee = _employeeDataReader.GetSingleEmployee(keyInput["Company_Code"].ToString(), keyInput["Employee_Code"].ToString());
					var changes = GetCacheChanges(actionInstance, employee, "upsert");
					return QueuedActionHandlerOutcome.Successful((employee["Company_Code"], employee["Employee_Code"]), changes);
				}

				return QueuedActionHandlerOutcome.Failed(result.Error);

			}
			catch(System.Exception e)
			{
				return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
				{
					Code = "Unexpected Error",
					Errors = new System.Collections.Generic.List<ActionError>()
					{
						new ActionError
						{
							Source = new System.Collections.Generic.List<string>() { e.Source },
							Text = e.Message
						}
					}
				});
			}
		}
	}
}
