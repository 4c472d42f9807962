/*
 * Reads subcontract phase rows for one company, sorted by company, vendor, subcontract, phase,
 * cost type and bid item, with no child joins.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.sc_details
{
    public class ScDetailsDataReader : SpectrumDataReaderBase
    {
        public ScDetailsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // This method is not an iterator, so QueryToJObjectEnumerable is called as soon as the
            // method is, while the yield-based readers defer that call until enumeration.
            return QueryToJObjectEnumerable(@"SELECT * FROM VN_SUBCONTRACT_PHASE_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Vendor_Code, Subcontract_Number, Phase_Code, Cost_Type, Bid_Item_Number", 
                new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
