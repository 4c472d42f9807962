/*
 * Reads every column of OE_SHIP_VIA_MC for one configured company. The company code is bound as
 * @CompanyCode, and the base helper turns each row into a JObject. NOLOCK lets the read go ahead
 * without waiting on writers' locks, so it may see uncommitted rows.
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
            var query = @"SELECT * FROM [OE_SHIP_VIA_MC] WITH (NOLOCK)  WHERE Company_Code = @CompanyCode";
            return QueryToJObjectEnumerable(query, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
