/*
 * Reads employee entity rows for a Spectrum company from PR_EMPLOYEE_ENTITY_MC. GetSpectrumObjects
 * returns every row of the configured company on a supplied connection. GetSingleEmployeeEntity
 * opens a connection for the given company and returns the single row matching the employee and
 * entity codes.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employee_entities
{
    public class EmployeeEntitiesDataReader : SpectrumDataReaderBase
    {
        public EmployeeEntitiesDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        { }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // This query has no ORDER BY, so rows come back in whatever order the server returns
            // them.
            return QueryToJObjectEnumerable(@"
                SELECT * 
                FROM PR_EMPLOYEE_ENTITY_MC
                WHERE Company_Code = @CompanyCode;", new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }

        /// <summary>
        /// Returns null when no row matches the three codes.
        /// </summary>
        public JObject GetSingleEmployeeEntity(string companyCode, string employeeCode, string entityCode)
        {
            using (IDbConnection connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                // The dictionary keys must equal the SQL parameter names, CompanyCode,
                // EmployeeCode and EntityCode, which here have no underscores.
                return QueryToJObjectEnumerable(@"
                    SELECT * 
                    FROM PR_EMPLOYEE_ENTITY_MC
                    WHERE Company_Code = @CompanyCode 
                        AND Employee_Code = @EmployeeCode 
                        AND Entity_Code = @EntityCode;", new Dictionary<string, object> { { "CompanyCode", companyCode }, { "EmployeeCode", employeeCode }, { "EntityCode", entityCode } }, connection).FirstOrDefault();
            }
        }
    }
}
