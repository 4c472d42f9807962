/*
 * Returns all PA_CONTROL_FILE_MC columns for the configured company for the sa control_file
 * object. Unlike the gl processing_dates reader, it applies no module filter and no column
 * aliases, so Record_ID keeps the name SaCacheWriter's key resolver expects.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.sa._1.control_file
{
    public class ControlFileDataReader : SpectrumDataReaderBase
    {
        public ControlFileDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var sql = @"SELECT * FROM PA_CONTROL_FILE_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode";

            return QueryToJObjectEnumerable(sql, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
        }
    }
}
