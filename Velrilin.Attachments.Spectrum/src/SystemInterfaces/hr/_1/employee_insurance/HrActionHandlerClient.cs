/*
 * Sends HR writes to the Spectrum data exchange API. AddInsurance and UpsertDependent each build a
 * service client for the configured API root with the caller's token, and look up the company's
 * authorization id from config. Each then calls the remote operation with the request's fields and
 * wraps success and errors in a SpectrumDataExchangeResult. The request's own Authorization_ID is
 * never sent; the configured one is.
 */
using System;
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.DataExchange.HR.EmployeeDependents;
using Velrilin.Attachments.Spectrum.DataExchange.HR.EmployeeInsurance;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance.Add;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent.Upsert;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance
{
	public class HrActionHandlerClient : DataExchangeActionHandlerClientBase, IHrActionHandlerClient
	{
		public HrActionHandlerClient(SpectrumSystemConfig spectrumSystemConfig, ILogger logger) : base(spectrumSystemConfig, logger)
		{
		}

		public SpectrumDataExchangeResult AddInsurance(AddEmployeeInsuranceRequest request, string authenticationToken)
		{
			var service = new HREmployeeInsuranceService(SystemConfig.ApiRootUrl)
			{ 
				AuthenticationToken = authenticationToken
			};
			// The company code selects which configured company's authorization id is sent.
			var companyConfig = GetSpectrumCompanyConfig(request.Company_Code);
			var authorizationId = companyConfig.AuthorizationId;

			// A null GUID is replaced with a new one, so each such call gets its own identifier.
			// Arguments are positional, so their order must follow the service method's
			// parameters.
			var result = service.HREmployeeInsurance(
				authorizationId,
				request.GUID ?? Guid.NewGuid().ToString(),
				request.Company_Code,
				request.Employee_Code,
				request.Employee_Dependent_Type,
				request.Employee_Dependent_Name,
				request.Employee_Dependent_Sex,
				request.Insurance_Code,
				request.Insurance_Status,
				request.Policy_Number,
				request.Insurance_Effective_Date,
				request.Insurance_Expiration_Date,
				request.Wipe_Expiration_Date,
				request.Insurance_Cobra_Amt,
				request.Insurance_Memo);

			// Error is filled whether or not the call succeeded; both handlers read it only on
			// failure.
			return new SpectrumDataExchangeResult
			{
				Succeeded = result.Succeeded(),
				Error = result.GetErrors()
			};
		}


		public SpectrumDataExchangeResult UpsertDependent(UpsertEmployeeDependentInput request, string authenticationToken)
		{
			var service = new HREmployeeDependentsService(SystemConfig.ApiRootUrl)
			{ 
				AuthenticationToken = authenticationToken
			};
			var companyConfig = GetSpectrumCompanyConfig(request.Company_Code);
			var authorizationId = companyConfig.AuthorizationId;

			// Follows the same pattern as AddInsurance, with birth, SSN and notes in place of the
			// insurance fields. A null GUID again gets a fresh one.
			var result = service.HREmployeeDependents(
				authorizationId,
				request.GUID ?? Guid.NewGuid().ToString(),
				request.Company_Code,
				request.Employee_Code,
				request.Employee_Dependent_Type,
				request.Employee_Dependent_Name, 
				request.Employee_Dependent_Sex,
				request.Employee_Dependent_Birth,
				request.Employee_Dependent_SSN,
				request.Employee_Dependent_Notes);

			return new SpectrumDataExchangeResult
			{
				Succeeded = result.Succeeded(),
				Error = result.GetErrors()
			};
		}
	}
}
