/*
 * Reads every column of PR_TIME_OFF_BANK_LOG_MC for one company in a fixed order. It overrides
 * GetSpectrumObjects and passes the query, the company code and the caller's connection to
 * QueryToJObjectEnumerable.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.empl_time_off_bank
{
    public class EmplTimeOffBankDataReader : SpectrumDataReaderBase
    {
        public EmplTimeOffBankDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection)
        {
            // SELECT * means the returned fields follow the table's current schema. The ORDER BY
            // groups rows by employee, entity and pay type and sorts them by date within each
            // group. Internal_Key breaks ties between rows with the same date, so the sequence
            // repeats between runs.
            return QueryToJObjectEnumerable(@"SELECT * 
                    FROM 
                        PR_TIME_OFF_BANK_LOG_MC WITH (NOLOCK) 
                    WHERE 
                        Company_Code = @CompanyCode 
                    ORDER BY 
                        Company_Code,
                        Employee_Code,
                        Entity_Code,
                        Pay_Type,
                        Effective_Date,
                        Internal_Key",
                new
                {
                    CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
                },
                connection);
        }
    }
}
