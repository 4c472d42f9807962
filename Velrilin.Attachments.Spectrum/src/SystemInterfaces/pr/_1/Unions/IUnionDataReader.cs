/*
 * Reads one union record as a JSON object by company and employee code.
 */
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Unions
{
    public interface IUnionDataReader
    {  
        JObject GetSingleUnion(string companyCode, string employeeCode);
    }
}
