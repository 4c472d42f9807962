/*
 * Reads all equipment-status rows for one Spectrum company from EC_EQUIPMENT_STATUS_MC through the
 * base data reader.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.equipment_status
{
    public class EquipmentStatusDataReader : SpectrumDataReaderBase
    {
        public EquipmentStatusDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }
    
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // SELECT * makes each JSON object carry every table column. The company code is bound
            // as @CompanyCode, and NOLOCK allows uncommitted reads.
            return QueryToJObjectEnumerable("SELECT * FROM EC_EQUIPMENT_STATUS_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode", new {CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
