/*
 * Reads the terms master rows of one company as JSON objects, with no child data attached.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.terms
{

    public class TermsDataReader : SpectrumDataReaderBase
    {
        public TermsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Unlike the sales tax query, this one has no ORDER BY, so row order is left to the
            // database.
            const string sql = @"SELECT * FROM CR_TERMS_MASTER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode;";
            return QueryToJObjectEnumerable(sql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }

}
