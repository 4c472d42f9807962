/*
 * Supplies the cost centers cache object. For the company config and connection it is given, it
 * returns every EM_COST_CENTERS_MC row whose Company_Code equals that company's code, as JSON
 * tokens.
 */
using System.Collections.Generic;
using System.Data;

using GnetLogger;

using Newtonsoft.Json.Linq;

using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.em._1.cost_centers
{
    public class CostCentersDataReader : SpectrumDataReaderBase
    {
        public CostCentersDataReader(
            SpectrumSystemConfig systemConfig,
            ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // The company code is bound as the @CompanyCode parameter. NOLOCK reads without taking
            // shared locks, so uncommitted rows can appear.
            return QueryToJObjectEnumerable("SELECT * FROM EM_COST_CENTERS_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode", new { systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
