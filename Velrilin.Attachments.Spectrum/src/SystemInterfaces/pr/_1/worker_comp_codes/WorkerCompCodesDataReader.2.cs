/*
 * Reads worker compensation class rows for one company from PR_WORK_CLASS_MC and returns them as
 * JSON tokens through the shared reader base. As in the department reader, the SQL selects a fixed
 * column list filtered by the bound company code. Here only the two earnings limit columns are
 * renamed.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.worker_comp_codes
{
    public class WorkerCompCodesDataReader : SpectrumDataReaderBase
    {
        public WorkerCompCodesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Aliases rename Earnings_Limits_List1 to Weekly_Earnings_Limits_List1 and
            // Earnings_Limits_List2 to Annual_Earnings_Limits_List2, and every other column keeps
            // its name. Columns not listed are left out of the result, and NOLOCK allows
            // uncommitted rows to be read.
            return QueryToJObjectEnumerable(@"SELECT [Company_Code] [Company_Code],
          [Worker_Comp_Class_Code] [Worker_Comp_Class_Code],
          [State] [State],
          [Description] [Description],
          [GL_Account] [GL_Account],
          [Earnings_Limits_List1] [Weekly_Earnings_Limits_List1],
          [Earnings_Limits_List2] [Annual_Earnings_Limits_List2],
          [Rate] [Rate],
          [Temp_Total] [Temp_Total],
          [Deduct_Per_Hour] [Deduct_Per_Hour],
          [Composite_Rate] [Composite_Rate],
          [Method_Flag] [Method_Flag],
          [Override_Limit] [Override_Limit],
          [Limit_Type] [Limit_Type],
          [Limit] [Limit],
          [Policy_Start_Date] [Policy_Start_Date]
          FROM [PR_WORK_CLASS_MC] WITH (NOLOCK) WHERE Company_Code = @CompanyCode", new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
