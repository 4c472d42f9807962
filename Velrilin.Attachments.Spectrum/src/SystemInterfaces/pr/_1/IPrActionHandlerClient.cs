/*
 * Declares pr/1 employee action calls; each takes an authentication token and returns a
 * SpectrumDataExchangeResult.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.change;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees.@add;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1
{
    public interface IPrActionHandlerClient
    {
        /// <summary>
        /// AddRequiredEmployee and UpdateEmployeeUdf take typed requests from the employees add and
        /// change namespaces; the other five calls take raw JSON objects.
        /// </summary>
        SpectrumDataExchangeResult AddRequiredEmployee(AddRequiredEmployeeRequest request, string authenticationToken);

        SpectrumDataExchangeResult UpdateEmployeeUdf(UpdateEmployeeUdfRequest request, string authenticationToken);

        SpectrumDataExchangeResult UpdateEmployeeReq(JObject request, string authenticationToken);

        SpectrumDataExchangeResult UpdateEmployeePersonal(JObject request, string authenticationToken);

        SpectrumDataExchangeResult UpdatePrTaxEmployee(JObject request, string authenticationToken);

        SpectrumDataExchangeResult UpdateEmployeeDeduction(JObject request, string authenticationToken);

        /// <summary>
        /// This is the only upsert call here; the others either add or update.
        /// </summary>
        SpectrumDataExchangeResult UpsertEmployeeEntity(JObject request, string authenticationToken);
    }
}
