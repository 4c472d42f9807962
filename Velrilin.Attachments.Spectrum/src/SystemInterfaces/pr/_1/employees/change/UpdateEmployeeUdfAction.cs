/*
 * Handles a queued update of an employee's user-defined fields. The input JSON is read twice. It
 * is read once into UpdateEmployeeUdfRequest, which keeps only the Guid, the codes and UDF1 to
 * UDF20. It is read again as a JObject to reach __key, whose codes replace any codes in the body.
 * After a company token is obtained, the typed request goes to the client's UpdateEmployeeUdf, and
 * on success the employee is read back to report its key and the upsert cache changes.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.change
{
	public class UpdateEmployeeUdfActionHandler : BaseEmployeeActionHandler
	{
		public UpdateEmployeeUdfActionHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IPrActionHandlerClient actionHandlerClient, IEmployeeDataReader employeeDataReader, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, actionHandlerClient, employeeDataReader, apiClientResolver, serviceConfig)
		{
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			try
			{
				// Deserializing into the typed request drops the input keys it does not declare,
				// __key among them, so the codes have to come from the separately parsed object
				// below.
				var updateEmployeeUdfRequest = JsonConvert.DeserializeObject<UpdateEmployeeUdfRequest>(actionInstance.InputJson);

				var jobj = JObject.Parse(actionInstance.InputJson);

				var keyInput = jobj.SelectToken("__key");

				// Assigning the properties overwrites any codes already in the body rather than
				// failing on them, but a missing __key or code still throws and ends in the catch.
				updateEmployeeUdfRequest.Company_Code = keyInput["Company_Code"].ToString();
				updateEmployeeUdfRequest.Employee_Code = keyInput["Employee_Code"].ToString();

				var tokenResponse = await GetAuthenticationToken(keyInput["Company_Code"].ToString(), cancellationToken);

				if(tokenResponse.GetErrorResult() != null)
				{
					return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
				}

				var result = _actionHandlerClient.UpdateEmployeeUdf(updateEmployeeUdfRequest, tokenResponse.AccessToken);

				if(result.Succeeded)
				{
					// The codes used for the read-back are those taken from __key, so the reported
					// key matches the record that was updated.
					var employee = _employeeDataReader.GetSingleEmployee(updateEmployeeUdfRequest.Company_Code, updateEmployeeUdfRequest.Employee_Code);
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

	/// <summary>
	/// Typed body for the UDF update; any UDF field absent from the input stays null in the
	/// request.
	/// </summary>
	public class UpdateEmployeeUdfRequest
	{
		public string Guid { get; set; }
		public string Company_Code { get; set; }
		public string Employee_Code { get; set; }
		public string UDF1 { get; set; }
		public string UDF2 { get; set; }
		public string UDF3 { get; set; }
		public string UDF4 { get; set; }
		public string UDF5 { get; set; }
		public string UDF6 { get; set; }
		public string UDF7 { get; set; }
		public string UDF8 { get; set; }
		public string UDF9 { get; set; }
		public string UDF10 { get; set; }
		public string UDF11 { get; set; }
		public string UDF12 { get; set; }
		public string UDF13 { get; set; }
		public string UDF14 { get; set; }
		public string UDF15 { get; set; }
		public string UDF16 { get; set; }
		public string UDF17 { get; set; }
		public string UDF18 { get; set; }
		public string UDF19 { get; set; }
		public string UDF20 { get; set; }
	}
}
