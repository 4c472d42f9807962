/*
 * Reads the rows of PR_VOL_DEDUCT_MASTER_MC for one company and returns a fixed list of columns.
 * Its only logic is the GetSpectrumObjects override, which passes a query, the company code
 * parameter and the caller's connection to the base class's QueryToJObjectEnumerable and returns
 * the tokens it gets back unchanged.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.deduct_addon_codes
{
    public class DeductAddonCodesDataReader : SpectrumDataReaderBase
    {
        public DeductAddonCodesDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger, null)
        {
        }

        /// <summary>
        /// The company comes only from the config's CompanyCode. The connection is supplied by the
        /// caller and is neither created nor disposed here.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection)
        {
            // Each column is aliased to its own name, so the result column names equal the table
            // column names. Only the columns in this list are read, so a new column must be added
            // here. WITH (NOLOCK) reads without taking shared locks, so rows changed by
            // uncommitted transactions can appear. @CompanyCode is bound by name from the
            // anonymous object's CompanyCode property.
            return QueryToJObjectEnumerable(@"
SELECT [Company_Code] [Company_Code],
    [Vol_Deduct_Code] [Vol_Deduct_Code],
    [Vol_Deduct_Description] [Vol_Deduct_Description],
    [Deduct_Frequency_Code] [Deduct_Frequency_Code],
    [Deduct_Type] [Deduct_Type],
    [Calc_Method] [Calc_Method],
    [Deduct_GL_Account] [Deduct_GL_Account],
    [Selected_Flag] [Selected_Flag],
    [Direct_Cost_Flag] [Direct_Cost_Flag],
    [Week_Number] [Week_Number],
    [Clear_At_Year_End] [Clear_At_Year_End],
    [Deduct_Pre_Tax_Flag] [Deduct_Pre_Tax_Flag],
    [Add_On_Cash_Flag] [Add_On_Cash_Flag],
    [GL_Debit_Account] [GL_Debit_Account],
    [Formula_Code] [Formula_Code],
    [Vol_Deduct_AP_Invoice_Flag] [Vol_Deduct_AP_Invoice_Flag],
    [Default_Vendor_Code] [Default_Vendor_Code],
    [Add_On_Print_Flag] [Add_On_Print_Flag],
    [Routing_Code1] [Routing_Code1],
    [Routing_Code2] [Routing_Code2],
    [Routing_Limit] [Routing_Limit],
    [Track_Prevailing_Wage] [Track_Prevailing_Wage],
    [Default_Percent] [Default_Percent],
    [Default_Rate] [Default_Rate],
    [Default_Annual_Limit] [Default_Annual_Limit],
    [Default_Monthly_Limit] [Default_Monthly_Limit],
    [Related_Code] [Related_Code],
    [Cycle_Limit_Type] [Cycle_Limit_Type],
    [Cycle_Limit_Percent] [Cycle_Limit_Percent],
    [Cycle_Limit_Amount] [Cycle_Limit_Amount],
    [True_Up_Eligible] [True_Up_Eligible],
    [True_Up_Limit_Type] [True_Up_Limit_Type],
    [True_Up_Limit_Percent] [True_Up_Limit_Percent],
    [True_Up_Limit_Amount] [True_Up_Limit_Amount],
    [Include_Davis_Bacon_Pay] [Include_Davis_Bacon_Pay],
    [Include_Prev_Wage_Pay] [Include_Prev_Wage_Pay],
    [Include_Other_Pay] [Include_Other_Pay],
    [Pension_Report] [Pension_Report],
    [All_Cost_Centers] [All_Cost_Centers],
    [TCGross_Nondirect_Debit] [TCGross_Nondirect_Debit],
    [TCGross_Job_Debit] [TCGross_Job_Debit],
    [TCGross_Equipment_Debit] [TCGross_Equipment_Debit],
    [TCGross_WorkOrder_Debit] [TCGross_WorkOrder_Debit],
    [Payout_Accrual_Code] [Payout_Accrual_Code],
    [Union_Benefits] [Union_Benefits],
    [Display_Accumulated_Balance] [Display_Accumulated_Balance],
    [Union_Limit_Flag] [Union_Limit_Flag],
    [Allocate_Across_Time_Cards] [Allocate_Across_Time_Cards],
    [Post_As_Union_Fringe] [Post_As_Union_Fringe]
    FROM [PR_VOL_DEDUCT_MASTER_MC] WITH (NOLOCK) WHERE Company_Code = @CompanyCode",
                new
                {
                    CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode
                },
                connection);
        }
    }
}
