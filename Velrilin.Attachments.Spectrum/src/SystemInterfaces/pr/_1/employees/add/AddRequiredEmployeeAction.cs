/*
 * Handles a queued action that adds an employee. It parses the action's JSON input and settles
 * Employee_Code in one of three ways: the given value, a free code picked from a numeric range, or
 * the next code from the data reader. It then deserializes the input into
 * AddRequiredEmployeeRequest, gets a token for the company and sends the request through the
 * action handler client. On success it reads the stored employee back to report its key and the
 * cache changes. Every failure, whether thrown or returned, ends as a Failed outcome.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.change;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.add
{
	public class AddRequiredEmployeeSpectrumActionHandler : BaseEmployeeActionHandler
	{
		public AddRequiredEmployeeSpectrumActionHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IPrActionHandlerClient actionHandlerClient, IEmployeeDataReader employeeDataReader, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, actionHandlerClient, employeeDataReader, apiClientResolver, serviceConfig)
		{
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			try
			{
				var jobject = JObject.Parse(actionInstance.InputJson);
				// A missing Company_Code stays null and is passed on unchanged to the code lookups
				// and the token request.
				var companyCode = jobject["Company_Code"]?.ToString();

				var rangeToken = jobject.SelectToken("Employee_Code");
				// The property is removed here and added back later with the resolved value,
				// because JObject.Add throws when a property of that name already exists.
				jobject.Remove("Employee_Code");

				// The code stays empty when Employee_Code is missing or is neither an object nor a
				// plain value, such as an array, and the empty string is then what gets added
				// back.
				var empCode = "";

				if(rangeToken is JObject jobj)
				{
					var employeeCode = jobj.ToObject<EmployeeCode>();

					// The range path needs both bounds; if either one is missing, the code comes
					// from the data reader instead.
					if(employeeCode.range_high != null && employeeCode.range_low != null)
					{
						var existingEmpCodes = _employeeDataReader.GetEmployeeCodesInRange(companyCode, employeeCode.range_low.Value, employeeCode.range_high.Value);
						// Both bounds are inclusive. For example, low 100 and high 105 give 6
						// candidates, and if codes 100, 101 and 103 are taken, the code chosen
						// below is 102. A high bound below the low one gives 0 candidates.
						var rangeCount = System.Math.Max(0, employeeCode.range_high.Value - employeeCode.range_low.Value + 1);
						// Takes the lowest code in the range not already used. When every code is
						// taken or the range is empty, the action fails.
						var freeCode = Enumerable.Range(employeeCode.range_low.Value, rangeCount).Except(existingEmpCodes).Select(c => (int?)c).FirstOrDefault();
						if(freeCode == null)
						{
							return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
							{
								Code = "No Employee Code Available",
								Errors = new System.Collections.Generic.List<ActionError>()
								{
									new ActionError
									{
										Source = new System.Collections.Generic.List<string>() { "Employee_Code" },
										Text = "No unused employee code remains in the given range."
									}
								}
							});
						}
						empCode = freeCode.Value.ToString();
					}
					else
					{
						empCode = _employeeDataReader.GetNextEmployeeCode(companyCode);
					}
				}
				else if(rangeToken is JValue jvalue)
				{
					// A plain value is used directly, so a JSON number such as 42 becomes the
					// string "42".
					empCode = jvalue.Value<string>();
				}

				jobject.Add("Employee_Code", empCode);
				
				// Keys missing from the input leave their properties null, except those given
				// empty-string defaults in the request type.
				var employee = jobject.ToObject<AddRequiredEmployeeRequest>();

				var tokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);

				if(tokenResponse.GetErrorResult() != null)
				{
					return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
				}

				var result = _actionHandlerClient.AddRequiredEmployee(employee, tokenResponse.AccessToken);

				if(result.Succeeded)
				{
					// The employee is read back by the codes that were sent, so the reported key
					// and the cache changes come from the stored record.
					var employeeData = _employeeDataReader.GetSingleEmployee(employee.Company_Code, employee.Employee_Code);
					var changes = GetCacheChanges(actionInstance, employeeData, "upsert");
					return QueuedActionHandlerOutcome.Successful((employeeData["Company_Code"], employeeData["Employee_Code"]), changes);
				}

				return QueuedActionHandlerOutcome.Failed(result.Error);
			}
			catch(System.Exception e)
			{
				// Parse errors and reader or client exceptions all end here, and the exception's
				// Source and Message become the single error entry.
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
	/// Body of the add call, built from the action input once Employee_Code is settled; every field
	/// is a string, including amounts, rates and flags.
	/// </summary>
	public class AddRequiredEmployeeRequest
	{
		public string Guid { get; set; }

		public string Company_Code { get; set; }
		public string Employee_Code { get; set; }
		public string Alpha_Sort { get; set; }
		public string First_Name { get; set; }
		public string Last_Name { get; set; }
		public string Middle_Name { get; set; } = string.Empty;
		public string Employee_Suffix { get; set; } = string.Empty;
		public string Worker_Comp_Code { get; set; }
		public string Department_Code { get; set; }
		public string Employment_Status { get; set; }
		public string Pay_Type { get; set; }
		public string Pay_Frequency_Flag { get; set; }
		public string Hourly_Rate { get; set; }
		public string Salary_Amount { get; set; }
		public string Standard_Work_Hours { get; set; }
		public string Emp_Foreign { get; set; }
		public string Fed_Tax_Code { get; set; }
		public string Subject_to_Fed_Tax { get; set; }
		public string Subject_to_FICA_Fed { get; set; }
		public string Subject_to_FUTA_Fed { get; set; }
		public string Fed_Filing_Status { get; set; }
		public string Fed_Tax_Override { get; set; }
		public string Fed_Tax_Override_Cont { get; set; }
		public string State_Tax_Code { get; set; }
		public string Subject_to_State_Tax { get; set; }
		public string Subject_to_SDI_State { get; set; }
		public string Subject_to_SUTA_State { get; set; }
		public string State_Filing_Status { get; set; }
		public string State_Tax_Override { get; set; }
		public string State_Tax_Override_Cont { get; set; }
		public string Cost_Center { get; set; }
		public string Employee_Termination_Reason { get; set; }
		public string Employee_Rehire_Rating { get; set; }
		public string Employee_Veteran_Stat { get; set; }
		public string Employee_New_Vet { get; set; }
		public string Effective_Date { get; set; }
		public string Termination_Date_List3 { get; set; } = string.Empty;
		public string Employee_Driver_License_State { get; set; }
		public string Employee_Driver_License_Class { get; set; }
		public string Fed_Exemptions { get; set; } = string.Empty;
		public string State_Exemptions { get; set; } = string.Empty;
	}

	/// <summary>
	/// Object form of the Employee_Code input; the bounds are nullable so that a missing bound can
	/// be told apart from zero.
	/// </summary>
	public class EmployeeCode
	{
		public string @default { get; set; }
		public int? range_low { get; set; }
		public int? range_high { get; set; }
	}
}
