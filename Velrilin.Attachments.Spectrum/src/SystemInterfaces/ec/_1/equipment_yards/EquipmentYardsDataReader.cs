/*
 * Reads the yard list for one Spectrum company through the base data reader. Each row carries the
 * yard's code, description and coordinates.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1.equipment_yards
{
    public class EquipmentYardsDataReader : SpectrumDataReaderBase
    {
        public EquipmentYardsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }
        
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Five explicit columns are selected and sorted by Company_Code then Yard_Code.
            // Latitude and Longitude are passed through as stored. NOLOCK allows uncommitted
            // reads.
            var sql = @"SELECT 
                            Company_Code,
                            Yard_Code,
                            Yard_Description,
                            Latitude,
                            Longitude
                        FROM 
                            EC_YARD_MAINTENANCE_MC with (NOLOCK)
                        WHERE 
                            Company_Code = @CompanyCode
                        ORDER BY
                            Company_Code, 
                            Yard_Code";

            // The company code is bound as @CompanyCode. The caller owns the connection and is
            // responsible for disposing it.
            return this.QueryToJObjectEnumerable(sql, new {CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode}, connection);

        }
    }
}
