/*
 * Reads every column of PR_EMPLOYEE_STATUS_MC for one company and returns the rows as JSON tokens
 * through the shared reader base.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employee_statuses {
    public class EmployeeStatusesDataReader : SpectrumDataReaderBase {
        public EmployeeStatusesDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger) {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(
            SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection) {
            // Because of SELECT *, output keys follow the table's own column names. Adding or
            // dropping a column in the table changes the output with no code change.
            return QueryToJObjectEnumerable(
                "SELECT * FROM PR_EMPLOYEE_STATUS_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode",
                new {systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
