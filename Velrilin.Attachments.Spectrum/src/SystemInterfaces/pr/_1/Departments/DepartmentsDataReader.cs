/*
 * Reads one company's payroll department rows from PR_DEPARTMENT_MC and hands them back as JSON
 * tokens. The shared reader base supplies the query helper, config and logger. This class only
 * chooses the columns and renames the general ledger slots. It filters by the company code taken
 * from the company config.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Departments {
    /// <summary>
    /// Only the department query is defined here; all other behaviour is inherited from
    /// SpectrumDataReaderBase.
    /// </summary>
    public class DepartmentsDataReader : SpectrumDataReaderBase {
        public DepartmentsDataReader(SpectrumSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger) {
        }

        /// <summary>
        /// Supplies the rows for the company in the given config, using the connection it is
        /// handed. The method neither opens nor closes that connection, so its state is whoever
        /// called it's responsibility.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(ConfigModels.SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection) {
            // The aliases mean output keys do not always match the database column names. For
            // example, Department_GL_List1 comes out as Salary_Wage_Salaries_And_Wages,
            // LI_GL_Expense as State_Resident_Disability, and OH_Payable_GL and OH_GL_Account as
            // the overhead credit and debit accounts. Burden_Payable_GL and Burden_Expense_GL
            // likewise become the payroll burden credit and debit accounts. Changing an alias
            // renames a key that consumers of the output may rely on. Only listed columns are
            // returned, so a new table column needs its own entry. Each string fragment begins
            // with spaces so that joining them keeps tokens apart. The final column has no comma
            // before FROM, so a column added after it must also add one. WITH (NOLOCK) is a SQL
            // Server hint that reads without waiting on shared locks. The anonymous object's
            // CompanyCode property gives the value for @CompanyCode.
            return QueryToJObjectEnumerable(
                "SELECT  [Company_Code] [Company_Code]," +
                "          [Department_Code] [Department_Code]," +
                "          [Description] [Description]," +
                "          [Department_GL_List1] [Salary_Wage_Salaries_And_Wages]," +
                "          [Department_GL_List2] [Salary_Wage_Other_Earnings_1]," +
                "          [Department_GL_List3] [Salary_Wage_Other_Earnings_2]," +
                "          [Department_GL_List4] [Salary_Wage_Other_Earnings_3]," +
                "          [Department_GL_List5] [Federal_FICA]," +
                "          [Department_GL_List6] [Federal_Unemployment]," +
                "          [Department_GL_List7] [State_Resident_Unemployment]," +
                "          [Department_GL_List8] [State_Work_Unemployment]," +
                "          [Department_GL_List9] [Salary_Wage_Vacation]," +
                "          [Department_GL_List10] [Salary_Wage_Holiday]," +
                "          [Department_GL_List11] [Salary_Wage_Sick]," +
                "          [Department_GL_List12] [Department_GL_List12]," + // There is no way to set this one in the UI :(
                "          [Department_GL_List13] [Salary_Wage_Miscellaneous]," +
                "          [LI_GL_Expense] [State_Resident_Disability]," +
                "          [Direct_Cost_Flag] [Direct_Cost_Flag]," +
                "          [Other_Earn_1] [Other_Earn_1]," +
                "          [Other_Earn_2] [Other_Earn_2]," +
                "          [Other_Earn_3] [Other_Earn_3]," +
                "          [Vacation_Direct_Cost_Flag] [Vacation_Direct_Cost_Flag]," +
                "          [Holiday_Direct_Cost_Flag] [Holiday_Direct_Cost_Flag]," +
                "          [Sick_Expense_Direct_Flag] [Sick_Expense_Direct_Flag]," +
                "          [Meal_Expense_Direct_Flag] [Meal_Expense_Direct_Flag]," +
                "          [OH_Payable_GL] [Overhead_Credit_GL_Account]," +
                "          [OH_GL_Account] [Overhead_Debit_GL_Account]," +
                "          [Fringe_GL_Expense_List] [Fringe_GL_Expense_List]," +
                "          [Work_SDI_GL_Account] [Work_SDI_GL_Account]," +
                "          [Retro_GL_Account] [Retro_GL_Account]," +
                "          [Retro_Direct_Flag] [Retro_Direct_Flag]," +
                "          [Burden_Payable_GL] [Payroll_Burden_Credit_GL_Account]," +
                "          [Burden_Expense_GL] [Payroll_Burden_Debit_GL_Account]," +
                "          [Equipment_Expense_GL] [Equipment_Expense_GL]," +
                "          [Equipment_Expense_Flag] [Equipment_Expense_Flag]," +
                "          [County_Unemploy_GL_Expense] [County_Unemploy_GL_Expense]," +
                "          [Local_Unemployment_Expense_GL] [Local_Unemployment_Expense_GL]," +
                "          [County_Disability_GL_Expense] [County_Disability_GL_Expense]," +
                "          [Local_Disability_GL_Expense] [Local_Disability_GL_Expense]," +
                "          [Worker_Comp_Expense_GL] [Worker_Comp_Expense_GL]," +
                "          [Default_Worker_Comp_Code] [Default_Worker_Comp_Code]," +
                "          [JX_GL_Debit_Account] [JX_GL_Debit_Account]," +
                "          [JX_GL_Credit_Account] [JX_GL_Credit_Account]," +
                "          [Vacation_Accrual_Debit] [Vacation_Accrual_Debit]," +
                "          [Vacation_Accrual_Credit] [Vacation_Accrual_Credit]," +
                "          [Holiday_Accrual_Debit] [Holiday_Accrual_Debit]," +
                "          [Holiday_Accrual_Credit] [Holiday_Accrual_Credit]," +
                "          [Sick_Pay_Accrual_Debit] [Sick_Pay_Accrual_Debit]," +
                "          [Sick_Pay_Accrual_Credit] [Sick_Pay_Accrual_Credit]," +
                "          [Addon_Allocation_GL_Account] [Addon_Allocation_GL_Account]," +
                "          [Std_Cost_Variance_GL_Account] [Std_Cost_Variance_GL_Account]," +
                "          [Dir_Cost_Adjustment_GL_Account] [Dir_Cost_Adjustment_GL_Account]," +
                "          [Post_With_Standard_Rates] [Post_With_Standard_Rates]" +
                "          FROM [PR_DEPARTMENT_MC] WITH (NOLOCK)  WHERE Company_Code = @CompanyCode",
                new {systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
