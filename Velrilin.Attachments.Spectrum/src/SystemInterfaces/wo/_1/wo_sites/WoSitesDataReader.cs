/*
 * Reads WO_ADDRESS_MC site rows. GetSpectrumObjects feeds the bulk read, while the three public
 * methods let AddWOSitesHandler look up one site and find free numeric Ship_To_ID values. Each
 * public method opens and disposes its own SqlConnection, built from the company's configured
 * connection string.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1.wo_sites
{
    public class WoSitesDataReader: SpectrumDataReaderBase
    {
        public WoSitesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) 
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var sql = @"SELECT * FROM WO_ADDRESS_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Ship_To_ID";

            return QueryToJObjectEnumerable(sql, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
        }

        /// <summary>
        /// Ship_To_ID is trimmed before comparing, so a padded stored ID still matches a trimmed
        /// siteID. SingleOrDefault returns null when no row matches and throws when more than one
        /// does.
        /// </summary>
        public JObject GetSiteAddress(string companyCode, string siteID)
        {
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                var sql = @"SELECT * FROM WO_ADDRESS_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode AND LTRIM(RTRIM(Ship_To_ID)) = @SiteID";

                return QueryToJObjectEnumerable(sql, new { CompanyCode = companyCode, SiteID = siteID }, connection).SingleOrDefault();
            }
        }

        public IEnumerable<int> GetSiteIdInRange(string companyCode, int min, int max)
        {
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                // ISNUMERIC alone accepts text such as currency symbols, so the LIKE test also
                // requires only digits, spaces, plus and minus before casting. Other IDs become
                // NULL and fail the range test: '0042' gives 42, while 'A1' is dropped.
                string sql = @"SELECT v FROM (SELECT CASE WHEN ISNUMERIC(Ship_To_ID) = 1 AND Ship_To_ID NOT LIKE '%[^0-9 +-]%' THEN CAST([Ship_To_ID] AS int) END AS v FROM [WO_ADDRESS_MC] WITH (NOLOCK) WHERE Company_Code = @company) AS s WHERE v >= @min AND v <= @max ";

                return connection.Query<int>(sql, new { @company = companyCode, @max = max, @min = min });
            }
        }

        public int GetNextSiteId(string companyCode)
        {
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                // TRY_CAST yields NULL for values that do not fit an int, and MAX over no numeric
                // rows is NULL, which the caller turns into 1. IDs '7' and '12' give 13.
                string sql = $@"SELECT MAX(TRY_CAST([Ship_To_ID] AS int)) + 1 FROM WO_ADDRESS_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode AND ISNUMERIC(Ship_To_ID) = 1";

                var siteId = connection.ExecuteScalar<int?>(sql, new { CompanyCode = companyCode });

                return siteId == null ? 1 : siteId.Value;
            }
        }
    }
}
