/*
 * Reads every column of PR_PRE_TIME_CARD_MC for one company. It overrides GetSpectrumObjects and
 * passes the query, the config's company code and the caller's connection to
 * QueryToJObjectEnumerable.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.pretime_cards
{
    public class PretimeCardsDataReader : SpectrumDataReaderBase
    {
        public PretimeCardsDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection)
        {
            // NOLOCK reads without shared locks, so uncommitted rows may be returned. SELECT *
            // ties the returned fields to the table's schema.
            return QueryToJObjectEnumerable(@"SELECT * FROM PR_PRE_TIME_CARD_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode",
                new
                {
                    CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
                },
                connection);
        }
    }
}
