/*
 * Handles a queued update of an employee's payroll tax data. The Company_Code and Employee_Code
 * inside __key are added to the top level of the input, and the whole object goes to the client's
 * UpdatePrTaxEmployee with an access token for the company. A token error returns before the
 * client is called. A successful call is followed by reading the employee back, and its key and
 * the upsert cache changes form the outcome.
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
	public class UpdatePrTaxEmployeeActionHandler : BaseEmployeeActionHandler
	{
		public UpdatePrTaxEmployeeActionHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IPrActionHandlerClient actionHandlerClient, IEmployeeDataReader employeeDataReader, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, actionHandlerClient, employeeDataReader, apiClientResolver, serviceConfig)
		{
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			try
			{
				var updateInput = JObject.Parse(actionInstance.InputJson);

				var keyInput = updateInput.SelectToken("__key");

				// Add throws if these codes already exist at the top level, and indexing a missing
				// __key throws; both reach the catch and become an Unexpected Error outcome.
				updateInput.Add("Company_Code", keyInput["Company_Code"]);
				updateInput.Add("Employee_Code", keyInput["Employee_Code"]);

				var tokenResponse = await GetAuthenticationToken(keyInput["Company_Code"].ToString(), cancellationToken);

				if(tokenResponse.GetErrorResult() != null)
				{
					return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
				}

				var result = _actionHandlerClient.UpdatePrTaxEmployee(updateInput, tokenResponse.AccessToken);

				if(result.Succeeded)
				{
					// The employee is read again after the update so that the key and cache
					// changes reflect the stored record.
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
