/*
 * Declares employee lookups within a company: a single employee as JSON, integer employee codes
 * between two bounds, and the next employee code as a string.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees
{
    public interface IEmployeeDataReader
    {
        JToken GetSingleEmployee(string companyCode, string employeeCode);
        IEnumerable<int> GetEmployeeCodesInRange(string companyCode, int low, int high);
        string GetNextEmployeeCode(string companyCode);
    }
}
