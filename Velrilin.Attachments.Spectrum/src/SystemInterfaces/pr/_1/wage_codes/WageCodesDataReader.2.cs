/*
 * Reads all columns of the PR_WAGE_CLASS_MASTER_MC rows that belong to the configured company and
 * returns them as JSON tokens through the shared reader base.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.wage_codes
{
    public class WageCodesDataReader : SpectrumDataReaderBase
    {
        public WageCodesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // The company code is bound as @CompanyCode, and NOLOCK skips shared locks, so
            // uncommitted rows can be read.
            return QueryToJObjectEnumerable("SELECT * FROM [PR_WAGE_CLASS_MASTER_MC] WITH (NOLOCK) WHERE Company_Code = @CompanyCode", new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
