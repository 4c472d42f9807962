/*
 * Returns every PA_COMPANY_INFORMATION column for the configured company as JSON tokens for the sa
 * company_information object. It reads with NOLOCK and passes the company code as a parameter.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.sa._1.company_information
{
    public class CompanyInformationDataReader: SpectrumDataReaderBase
    {
        public CompanyInformationDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // No ORDER BY is given, so rows come back in whatever order the server returns them.
            var sql = @"SELECT * FROM PA_COMPANY_INFORMATION WITH (NOLOCK) WHERE Company_Code = @CompanyCode";

            return QueryToJObjectEnumerable(sql, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
            }, connection);
        }
    }
}
