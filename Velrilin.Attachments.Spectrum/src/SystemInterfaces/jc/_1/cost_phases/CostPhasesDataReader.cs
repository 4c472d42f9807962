/*
 * Streams the phase total rows of one Spectrum company by running a single query filtered on its
 * company code and yielding each resulting JSON object unchanged.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phases
{
    public class CostPhasesDataReader : SpectrumDataReaderBase
    {
        private const string QUERY = "SELECT * FROM [JC_PHASE_MASTER_TOTAL1_MC] WITH(NOLOCK) WHERE [Company_Code] = @CompanyCode";

        public CostPhasesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Because this is an iterator, the query is not sent until the caller first enumerates the
        /// result.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection) {
            var result = QueryToJObjectEnumerable(QUERY, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            foreach (var phaseObject in result) {
                yield return phaseObject;
            }
        }
    }
}
