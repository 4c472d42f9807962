/*
 * Reads every column of every OE_SHIP_VIA_MC row for the configured company and returns each row
 * as a JSON object.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.oe._1.ship_vias
{
    public class ShipViasDataReader : SpectrumDataReaderBase
    {
        public ShipViasDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // @CompanyCode is bound as a parameter. NOLOCK reads without taking shared locks, so
            // rows still being written may be returned.
            const string sql = @"SELECT * FROM [OE_SHIP_VIA_MC] WITH (NOLOCK)  WHERE Company_Code = @CompanyCode";
            return QueryToJObjectEnumerable(sql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
