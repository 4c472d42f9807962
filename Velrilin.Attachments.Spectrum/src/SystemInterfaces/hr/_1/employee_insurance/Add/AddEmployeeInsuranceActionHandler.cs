/*
 * Handles a queued add of an employee insurance record. It parses the input JSON into a request,
 * gets an auth token for the company, and calls the HR client's AddInsurance. On success it
 * returns the inherited GetMultipleCacheChanges for the company, employee and insurance code with
 * the outcome. A token or client failure returns a failed outcome carrying the error.
 */
using System.Threading;
using System.Threading.Tasks;

using GnetLogger;

using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;

using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance.Add
{
	public class AddEmployeeInsuranceActionHandler : BaseEmployeeInsuranceActionHandler
	{
		public AddEmployeeInsuranceActionHandler(
			ILogger logger,
			SpectrumSystemConfig spectrumSystemConfig,
			IHrActionHandlerClient actionHandlerClient,
			IEmployeeInsuranceDataReader employeeDataReader, 
			IApiClientResolver apiClientResolver,
			ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, actionHandlerClient, employeeDataReader, apiClientResolver, serviceConfig)
		{
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
            var inputJsonObject = JObject.Parse(actionInstance.InputJson);
            var companyCode = inputJsonObject["Company_Code"]?.ToString();
            // Unlike the dependent upsert, this handler passes the employee code through without
            // trimming or padding.
            var request = inputJsonObject.ToObject<AddEmployeeInsuranceRequest>();

            // On a token error the handler returns before the insurance call is made.
            var authTokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);

            if (authTokenResponse.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(authTokenResponse.GetErrorResult());
            }

            // This is a synchronous call; Succeeded picks the outcome.
            var result = _actionHandlerClient.AddInsurance(request, authTokenResponse.AccessToken);

			if (result.Succeeded)
			{
				// Return the cache changes to refresh the data needed by dependent services
				var cacheChanges = GetMultipleCacheChanges(request.Company_Code, request.Employee_Code, request.Insurance_Code);
				// The success payload echoes the three codes that identify the record.
				return QueuedActionHandlerOutcome.Successful(
					new
                	{ 
                    	Company_Code = request.Company_Code, 
                    	Employee_Code = request.Employee_Code,
						Insurance_Code = request.Insurance_Code
					}, 
					cacheChanges);
			}
			return QueuedActionHandlerOutcome.Failed(result.Error);
		}
	}
}
