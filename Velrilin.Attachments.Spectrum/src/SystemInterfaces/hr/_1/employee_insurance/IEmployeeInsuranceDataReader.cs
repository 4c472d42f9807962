/*
 * Reads upserted employee insurance records as JSON objects, keyed by company, employee and
 * insurance codes.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance
{
    public interface IEmployeeInsuranceDataReader
    {
        IEnumerable<JObject> GetUpsertedRecords(string CompanyCode, string EmployeeCode, string InsuranceCode);
    }
}
