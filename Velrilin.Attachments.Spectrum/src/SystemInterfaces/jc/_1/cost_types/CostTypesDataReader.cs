/*
 * Reads every cost type row for one company from JC_COST_TYPE_MASTER_MC and returns the rows as
 * JSON tokens to the base reader.
 */
using System.Collections.Generic;
using System.Data;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_types
{
    public class CostTypesDataReader : SpectrumDataReaderBase
    {
        public CostTypesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // The company code is passed as a parameter object rather than spliced into the SQL.
            // NOLOCK lets the read run without shared locks, so it may return uncommitted rows.
            return QueryToJObjectEnumerable(@"SELECT * FROM JC_COST_TYPE_MASTER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode", new
                {
                    CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
                },
                connection);
        }
    }
}
