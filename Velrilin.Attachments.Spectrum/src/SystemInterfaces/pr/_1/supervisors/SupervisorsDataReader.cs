/*
 * Reads the supervisor rows of the configured Spectrum company through the base class query
 * helper, one JSON object per row.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.supervisors
{
    public class SupervisorsDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// Only five named columns are read, WITH (NOLOCK) skips shared locks, and no ORDER BY is
        /// given, so row order is up to the server.
        /// </summary>
        private const string QUERY = @"
            SELECT
                Company_Code,
                Supervisor_Code,
                Name,
                Supervisor_Department,
                Supervisor_Employee_Code
            FROM PR_SUPERVISOR_MC WITH (NOLOCK)
            WHERE Company_Code = @CompanyCode";

        public SupervisorsDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger)
        { }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            return QueryToJObjectEnumerable(QUERY, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
