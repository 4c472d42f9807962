/*
 * Reads worker compensation class rows for one company from PR_WORK_CLASS_MC and returns them as
 * JSON tokens. The shared reader base supplies the query helper and the connection handling around
 * this call. Only a fixed set of columns is selected, unlike the readers that use SELECT *.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.worker_comp_codes {
    public class WorkerCompCodesDataReader : SpectrumDataReaderBase {
        public WorkerCompCodesDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger) {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection) {
            // Most columns keep their own names, but two are renamed: Earnings_Limits_List1
            // becomes Weekly_Earnings_Limits_List1 and Earnings_Limits_List2 becomes
            // Annual_Earnings_Limits_List2. New table columns are not returned until they are
            // listed here. Policy_Start_Date has no trailing comma, and the leading spaces on the
            // FROM fragment keep it apart from the last alias.
            return QueryToJObjectEnumerable(
                "SELECT [Company_Code] [Company_Code]," +
                "          [Worker_Comp_Class_Code] [Worker_Comp_Class_Code]," +
                "          [State] [State]," +
                "          [Description] [Description]," +
                "          [GL_Account] [GL_Account]," +
                "          [Earnings_Limits_List1] [Weekly_Earnings_Limits_List1]," +
                "          [Earnings_Limits_List2] [Annual_Earnings_Limits_List2]," +
                "          [Rate] [Rate]," +
                "          [Temp_Total] [Temp_Total]," +
                "          [Deduct_Per_Hour] [Deduct_Per_Hour]," +
                "          [Composite_Rate] [Composite_Rate]," +
                "          [Method_Flag] [Method_Flag]," +
                "          [Override_Limit] [Override_Limit]," +
                "          [Limit_Type] [Limit_Type]," +
                "          [Limit] [Limit]," +
                "          [Policy_Start_Date] [Policy_Start_Date]" +
                "          FROM [PR_WORK_CLASS_MC] WITH (NOLOCK) WHERE Company_Code = @CompanyCode",
                new {systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
