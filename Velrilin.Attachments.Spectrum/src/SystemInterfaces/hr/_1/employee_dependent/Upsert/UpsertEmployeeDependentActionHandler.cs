/*
 * Handles a queued upsert of an employee dependent. It parses the action's input JSON, normalizes
 * the employee code, gets an auth token for the company, and sends the request through the HR
 * action handler client. On success it rereads the dependent row and its crypto record and returns
 * both as upsert cache changes. A token or client failure returns a failed outcome carrying the
 * error.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using GnetLogger;
using Newtonsoft.Json;

using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;

using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent_crypto;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent.Upsert
{
	public class UpsertEmployeeDependentActionHandler : SpectrumActionHandlerBase
	{
        private IHrActionHandlerClient _actionHandlerClient;
		public UpsertEmployeeDependentActionHandler(
			ILogger logger,
			SpectrumSystemConfig spectrumSystemConfig,
			IHrActionHandlerClient actionHandlerClient,
			IApiClientResolver apiClientResolver,
			ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
		{
            _actionHandlerClient = actionHandlerClient;
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
	        var inputJsonObject = JObject.Parse(actionInstance.InputJson);
	        // The token's company code comes from the raw JSON, and is null if the key is missing.
	        var companyCode = inputJsonObject["Company_Code"]?.ToString();
	        var request = inputJsonObject.ToObject<UpsertEmployeeDependentInput>();
            // Right-aligns the code to 11 characters. For example, "123 " is trimmed to "123" and
            // padded with eight leading spaces. A missing Employee_Code throws here.
            request.Employee_Code = request.Employee_Code.Trim().PadLeft(11);

            // On a token error the handler returns before anything is written.
            var authTokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);
            if (authTokenResponse.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(authTokenResponse.GetErrorResult());
            }

            // This is a synchronous call; its result decides between the success and failure
            // paths.
            var result = _actionHandlerClient.UpsertDependent(request, authTokenResponse.AccessToken);

			if (result.Succeeded)
			{
				// Return the cache changes to refresh the data needed by dependent services
				var hrEmployeeDependentRecord = new employee_dependent.EmployeeDependentDataReader(SystemConfig, Logger)
					.GetSingleRecord(request.Company_Code, request.Employee_Code, request.Employee_Dependent_Name);
				// The reader trims the padded code again, so the lookup still matches. If no row
				// is found the record is null, and the field reads below throw. The "as" cast
				// yields null if GetCacheChanges returns another type.
				var cacheChangeResults = GetCacheChanges(actionInstance, hrEmployeeDependentRecord, "upsert") as Dictionary<string, object>;

				// Uses the reread row's own values, including Employee_Dependent_Seq, which the
				// input does not carry.
				var crytpoHrEmployeeDependentRecord = GetCacheChangesFromDependentCrypto(
					hrEmployeeDependentRecord["Company_Code"].ToString(),
					hrEmployeeDependentRecord["Employee_Code"].ToString(),
					hrEmployeeDependentRecord["Employee_Dependent_Seq"].ToString());

				// Merges both maps into one. ToDictionary throws if the same key appears in both.
				var cacheChanges = cacheChangeResults.Concat(crytpoHrEmployeeDependentRecord).ToDictionary(x => x.Key, x => x.Value);

                return QueuedActionHandlerOutcome.Successful(
					new
                	{ 
                    	Company_Code = request.Company_Code, 
                    	Employee_Code = request.Employee_Code,
						Employee_Dependent_Name = request.Employee_Dependent_Name
					}, 
					cacheChanges);
			}
			return QueuedActionHandlerOutcome.Failed(result.Error);
		}

		/// <summary>
		/// Builds a single-entry map keyed "hr/1/data/empl_dep_crypto". Its value is a JSON array
		/// holding one {_change: "upsert", data: record} item, and data is null when the crypto
		/// reader finds nothing.
		/// </summary>
		public Dictionary<string, object> GetCacheChangesFromDependentCrypto(string CompanyCode, string EmployeeCode, string EmployeeDependentSeq)
		{
			var result = new EmployeeDependentCryptoDataReader(SystemConfig, Logger).GetSingleRecord(CompanyCode, EmployeeCode, EmployeeDependentSeq);
			
			var cacheChanges = new Dictionary<string, object>();
		    cacheChanges.Add("hr/1/data/empl_dep_crypto", JArray.FromObject(
				new[] 
				{
					new
					{
						_change = "upsert",
						data = result
					}
				}));
			return cacheChanges;
		}
	}
}
