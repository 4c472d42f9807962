/*
 * Reads employee voluntary deduction rows for a Spectrum company, sorted by company, employee and
 * deduction code. GetSpectrumObjects returns all rows of the configured company on a supplied
 * connection. GetSingleEmployeeDeductionAddon opens a connection for one company and returns one
 * row.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.empl_deducts_addons
{
    public class EmplDeductsAddonsDataReader : SpectrumDataReaderBase
    {
        public EmplDeductsAddonsDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        { }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // WITH (NOLOCK) reads without shared locks, so rows still being written by another
            // transaction can appear.
            return QueryToJObjectEnumerable("SELECT * FROM PR_EMPL_VOL_DEDUCT_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Employee_Code, Vol_Deduct_Code", new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }

        /// <summary>
        /// Returns the row identified by the three key values, or null when none matches.
        /// </summary>
        public JObject GetSingleEmployeeDeductionAddon(string companyCode, string employeeCode, string volDeductCode )
        {
            using (IDbConnection connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                // The dictionary keys must equal the SQL parameter names, underscores included,
                // such as Company_Code for @Company_Code.
                return QueryToJObjectEnumerable("SELECT * FROM PR_EMPL_VOL_DEDUCT_MC WITH (NOLOCK) WHERE Company_Code = @Company_Code AND Employee_Code = @Employee_Code AND Vol_Deduct_Code = @Vol_Deduct_Code ORDER BY Company_Code, Employee_Code, Vol_Deduct_Code", new Dictionary<string, object> { { "Company_Code", companyCode }, { "Employee_Code", employeeCode }, { "Vol_Deduct_Code", volDeductCode } }, connection).FirstOrDefault();
            }
        }
    }
}
