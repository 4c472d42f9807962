/*
 * Reads HR_EMP_DEPENDENTS_MC. The override returns every dependent row for one company through the
 * connection the base reader supplies. GetSingleRecord instead opens its own SQL Server connection
 * from the company's configured connection string and fetches one dependent by company, employee
 * code and dependent name. The dependent upsert handler calls GetSingleRecord after a successful
 * write to build its cache changes.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent
{
    public class EmployeeDependentDataReader : SpectrumDataReaderBase
    {
        public EmployeeDependentDataReader(
            SpectrumSystemConfig systemConfig,
            ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable(@"SELECT * 
                    FROM HR_EMP_DEPENDENTS_MC WITH (NOLOCK)
                    WHERE Company_Code = @CompanyCode", new { systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
        
        public JObject GetSingleRecord(string CompanyCode, string EmployeeCode, string EmployeeDependentName)
        {
            // The company code selects which configured company's connection string is used.
            var cstring = GetSpectrumCompanyConfig(CompanyCode).ConnectionString;
            // Both sides are trimmed before comparing, so a padded input such as "        123"
            // still matches a stored " 123". A null EmployeeCode throws here.
            EmployeeCode = EmployeeCode.Trim();
            using (var connection = new SqlConnection(cstring))
            {
                // FirstOrDefault runs the query inside the using block, before the connection is
                // disposed. It returns null when no row matches.
                return QueryToJObjectEnumerable(
                        @"SELECT * 
                    FROM HR_EMP_DEPENDENTS_MC WITH (NOLOCK)
                    WHERE Company_Code = @CompanyCode
                    AND LTRIM(RTRIM(Employee_Code)) = @EmployeeCode
                    AND Employee_Dependent_Name = @EmployeeDependentName",
                        new
                        {
                            CompanyCode,
                            EmployeeCode,
                            EmployeeDependentName
                        },
                        connection).FirstOrDefault();
            }
        }
    }
}
