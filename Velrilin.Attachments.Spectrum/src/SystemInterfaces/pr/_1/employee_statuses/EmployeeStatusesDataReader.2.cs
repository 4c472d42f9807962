/*
 * Reads every column of the employee status rows for one company from PR_EMPLOYEE_STATUS_MC,
 * filtered by the configured company code, and returns them as JSON tokens.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employee_statuses
{
    public class EmployeeStatusesDataReader : SpectrumDataReaderBase
    {
        public EmployeeStatusesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // SELECT * means the returned names follow the table's columns, and NOLOCK allows
            // uncommitted rows to be read.
            return QueryToJObjectEnumerable("SELECT * FROM PR_EMPLOYEE_STATUS_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode", new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
