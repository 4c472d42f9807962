/*
 * Reads HR_EMPLOYEE_INSURANCE_MC. The override returns every insurance row for one company through
 * the base reader. GetUpsertedRecords opens its own SQL Server connection and yields each row for
 * one company whose employee and insurance codes contain the given values, converted with the base
 * reader's JsonSerializer.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance
{
    public class EmployeeInsuranceDataReader : SpectrumDataReaderBase, IEmployeeInsuranceDataReader
    {
	    /// <summary>
	    /// This is the company-wide query shared by the override.
	    /// </summary>
	    private const string BaseSql = @"SELECT * 
                        FROM HR_EMPLOYEE_INSURANCE_MC WITH (NOLOCK) 
                        WHERE Company_Code = @CompanyCode";

        public EmployeeInsuranceDataReader(
            SpectrumSystemConfig systemConfig,
            ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable(BaseSql, new { systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }

        /// <summary>
        /// This is an iterator: the query runs only on enumeration, and the connection stays open
        /// until enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<JObject> GetUpsertedRecords(string CompanyCode, string EmployeeCode, string InsuranceCode)
        {
            var companyConfig = GetSpectrumCompanyConfig(CompanyCode);
            using (IDbConnection connection = new SqlConnection(companyConfig.ConnectionString))
            {
                // LIKE with % on both sides matches substrings. For example, EmployeeCode "12"
                // matches " 123" and "4512", and any % or _ inside the values also acts as a
                // wildcard.
                foreach (var row in connection.Query(@"SELECT * 
                        FROM HR_EMPLOYEE_INSURANCE_MC WITH (NOLOCK) 
                        WHERE Company_Code = @CompanyCode AND Employee_Code like '%' + @EmployeeCode + '%' AND  Insurance_Code like '%' + @InsuranceCode + '%'",
                    new
                    {
                        CompanyCode,
                        EmployeeCode,
                        InsuranceCode
                    }))
                {
                    yield return JObject.FromObject(row, JsonSerializer);
                }
            }
        }
    }
}
