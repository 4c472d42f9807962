/*
 * Declares hr/1 calls to add employee insurance and upsert an employee dependent; each takes a
 * typed request object plus an authentication token and returns a SpectrumDataExchangeResult.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent.Upsert;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance.Add;
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance
{
    public interface IHrActionHandlerClient
    {
        SpectrumDataExchangeResult AddInsurance(AddEmployeeInsuranceRequest request, string authenticationToken);

        SpectrumDataExchangeResult UpsertDependent(UpsertEmployeeDependentInput request, string authenticationToken);
    }
}
