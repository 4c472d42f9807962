/*
 * Reads every WO_HEADER_MC column for the configured company as JSON tokens, ordered by company
 * code then WO_Number. It uses NOLOCK and passes the company code as a parameter through the base
 * class query helper.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1.wo_headers
{
    public class WoHeadersDataReader : SpectrumDataReaderBase
    {
        public WoHeadersDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var sql = @"SELECT * FROM WO_HEADER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, WO_Number";

            return QueryToJObjectEnumerable(sql, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
        }
    }
}
