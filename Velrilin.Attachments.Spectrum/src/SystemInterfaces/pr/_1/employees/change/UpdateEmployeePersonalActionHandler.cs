/*
 * Handles a queued update of an employee's personal data. The Company_Code and Employee_Code
 * inside the __key object are copied to the top level of the input, and the whole object, __key
 * included, goes to the client's UpdateEmployeePersonal. A token for the company is fetched first,
 * and a token error stops the action before anything is sent. On success the employee is read back
 * so that its key and the upsert cache changes can be reported.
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
	public class UpdateEmployeePersonalActionHandler : BaseEmployeeActionHandler
	{
		public UpdateEmployeePersonalActionHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IPrActionHandlerClient actionHandlerClient, IEmployeeDataReader employeeDataReader, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, actionHandlerClient, employeeDataReader, apiClientResolver, serviceConfig)
		{
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			try
			{
				var updateUdfInput = JObject.Parse(actionInstance.InputJson);

				var keyInput = updateUdfInput.SelectToken("__key");

				// JObject.Add throws if the input already has a top-level Company_Code or
				// Employee_Code, and a missing __key throws when indexed; both cases end in the
				// catch as an Unexpected Error outcome.
				updateUdfInput.Add("Company_Code", keyInput["Company_Code"]);
				updateUdfInput.Add("Employee_Code", keyInput["Employee_Code"]);

				var tokenResponse = await GetAuthenticationToken(keyInput["Company_Code"].ToString(), cancellationToken);

				if(tokenResponse.GetErrorResult() != null)
				{
					return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
				}

				var result = _actionHandlerClient.UpdateEmployeePersonal(updateUdfInput, tokenResponse.AccessToken);

				if(result.Succeeded)
				{
					// The record is read again after the update so that the reported key and cache
					// changes reflect the stored data rather than the input.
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
