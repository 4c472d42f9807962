/*
 * Reads every column of the company's unit-of-measure rows, ordered by company and unit, and
 * returns them as JSON objects through the inherited query helper. No child rows are joined; the
 * connection and company config come from the caller of this GetSpectrumObjects override.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.unit_of_measures
{
    public class UnitOfMeasuresDataReader : SpectrumDataReaderBase
    {
        public UnitOfMeasuresDataReader(SpectrumSystemConfig systemConfig, ILogger logger) :
            base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            const string unitOfMeasuresQuery = "SELECT * FROM CR_UNIT_OF_MEASURE_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Unit_Of_Measure";
            
            var jObjectEnumerable = this.QueryToJObjectEnumerable(unitOfMeasuresQuery, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);

            return jObjectEnumerable;
        }
    }
}
