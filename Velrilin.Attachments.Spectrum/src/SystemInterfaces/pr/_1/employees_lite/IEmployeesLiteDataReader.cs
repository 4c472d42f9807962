/*
 * Reads a single employee as a JSON token by company and employee code.
 */
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees_lite
{
    public interface IEmployeesLiteDataReader
    {
        JToken GetSingleEmployee(string companyCode, string employeeCode);
    }
}
