/*
 * Reads the rows of PR_EMPLOYEE_MASTER_1_CRYPTO_MC for one company through
 * QueryToJObjectEnumerable, on the connection the caller supplies.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employee_cryptos
{
    public class EmployeeCryptosDataReader : SpectrumDataReaderBase
    {
        public EmployeeCryptosDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection)
        {
            // dci_PAOpenKey runs in the same batch and session just before the SELECT, so any
            // session state it sets is in place when the table is read. A separate connection
            // would not share that state.
            return QueryToJObjectEnumerable(@"EXEC dci_PAOpenKey
                SELECT * from PR_EMPLOYEE_MASTER_1_CRYPTO_MC WITH (NOLOCK)
                WHERE Company_Code = @CompanyCode",
                new
                {
                    CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
                },
                connection);
        }
    }
}
