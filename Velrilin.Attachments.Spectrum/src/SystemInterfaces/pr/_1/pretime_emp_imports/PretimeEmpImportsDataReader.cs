/*
 * Reads rows of PR_PRE_TC_IMPORT_ERR_MC for a company, either all at once through
 * GetSpectrumObjects or incrementally by System_Key. GetLastSystemKey records the highest key
 * present, and GetNewerPreTimeImports later returns only the rows above that key. A caller that
 * takes the key before writing and reads afterwards can therefore pick out the rows added in
 * between. Both helpers create their own SqlConnection from the company's connection string.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.pretime_emp_imports
{
    public class PretimeEmpImportsDataReader : SpectrumDataReaderBase
    {
        public PretimeEmpImportsDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection)
        {
            return QueryToJObjectEnumerable(@"SELECT * FROM PR_PRE_TC_IMPORT_ERR_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode",
                new
                {
                    CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
                },
                connection);
        }

        public string GetLastSystemKey(string companyCode)
        {
            using (var conn = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                // MAX over no matching rows still yields one row holding NULL, so for a company
                // with no rows this returns null instead of throwing.
                return conn.QuerySingle<string>(@"SELECT MAX(System_Key)
                    FROM PR_PRE_TC_IMPORT_ERR_MC WITH (NOLOCK) 
                    WHERE Company_Code = @companyCode", new { companyCode });
            }
        }

        public IEnumerable<JToken> GetNewerPreTimeImports(string companyCode, string lastSystemKey)
        {
            var connectionString = GetSpectrumCompanyConfig(companyCode).ConnectionString;
            using (var connection = new SqlConnection(connectionString))
            {
                // A null lastSystemKey disables the key filter, so every row for the company is
                // returned.
                var items = QueryToJObjectEnumerable(@"SELECT * FROM PR_PRE_TC_IMPORT_ERR_MC WITH (NOLOCK) 
                    WHERE Company_Code = @companyCode
                    AND (@lastSystemKey IS NULL OR System_Key > @lastSystemKey)", new { companyCode, lastSystemKey }, connection);
                // The method body runs only when enumeration starts. Yielding inside the using
                // keeps the connection alive until the caller finishes or disposes the
                // enumeration.
                foreach (var item in items)
                {
                    yield return item;
                }
            }
        }
    }
}
