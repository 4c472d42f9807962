/*
 * Reads every job total row for one company from Spectrum and returns the rows as JSON tokens.
 */
using GnetLogger;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_jobs
{
    public class JcCostJobsDataReader : SpectrumDataReaderBase
    {
        public JcCostJobsDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// The query result is returned directly instead of being yielded, and the query has no
        /// ORDER BY, so row order is left to the server.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable("SELECT * FROM JC_JOB_MASTER_TOTAL_V_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode", new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
