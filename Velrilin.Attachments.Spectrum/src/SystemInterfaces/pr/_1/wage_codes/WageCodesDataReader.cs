/*
 * Reads every column of PR_WAGE_CLASS_MASTER_MC for the configured company and returns the rows as
 * JSON tokens via the shared base.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.wage_codes {
    public class WageCodesDataReader : SpectrumDataReaderBase {
        public WageCodesDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger) {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(
            SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection) {
            // With SELECT *, output keys are the raw column names, and any change to the table's
            // columns shows up directly in the output.
            return QueryToJObjectEnumerable(
                "SELECT * FROM [PR_WAGE_CLASS_MASTER_MC] WITH (NOLOCK) WHERE Company_Code = @CompanyCode",
                new {systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
