/*
 * Reads the department rows of one company from the PR_DEPARTMENT_MC table and returns them as
 * JSON tokens through the shared Spectrum reader base. The override receives a company config and
 * a connection, and supplies only the SQL and its company filter. Most of the numbered GL list
 * columns are renamed to descriptive names, so each returned row carries those names instead of
 * positional slots.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Departments
{
    public class DepartmentsDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// Forwards the config and logger to the base and passes null as its third argument; the
        /// reader adds no state of its own.
        /// </summary>
        public DepartmentsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null)
        {
        }

        /// <summary>
        /// Runs one query per call, limited to the company code of the given company config. The
        /// connection is passed on as received, and this method neither opens nor disposes it.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Each column is listed with an alias, and the alias sets the result column name. For
            // example, Department_GL_List5 comes back as Federal_FICA and LI_GL_Expense as
            // State_Resident_Disability, while Department_GL_List12 keeps its own name. WITH
            // (NOLOCK) reads without taking shared locks, so rows from uncommitted transactions
            // may appear. The company code is bound as the @CompanyCode parameter from the
            // anonymous object, not spliced into the SQL text.
            return QueryToJObjectEnumerable(@"SELECT  [Company_Code] [Company_Code],
          [Department_Code] [Department_Code],
          [Description] [Description],
          [Department_GL_List1] [Salary_Wage_Salaries_And_Wages],
          [Department_GL_List2] [Salary_Wage_Other_Earnings_1],
          [Department_GL_List3] [Salary_Wage_Other_Earnings_2],
          [Department_GL_List4] [Salary_Wage_Other_Earnings_3],
          [Department_GL_List5] [Federal_FICA],
          [Department_GL_List6] [Federal_Unemployment],
          [Department_GL_List7] [State_Resident_Unemployment],
          [Department_GL_List8] [State_Work_Unemployment],
          [Department_GL_List9] [Salary_Wage_Vacation],
          [Department_GL_List10] [Salary_Wage_Holiday],
          [Department_GL_List11] [Salary_Wage_Sick],
          [Department_GL_List12] [Department_GL_List12], -- There is no way to set this one in the UI :(
          [Department_GL_List13] [Salary_Wage_Miscellaneous],
          [LI_GL_Expense] [State_Resident_Disability],
          [Direct_Cost_Flag] [Direct_Cost_Flag],
          [Other_Earn_1] [Other_Earn_1],
          [Other_Earn_2] [Other_Earn_2],
          [Other_Earn_3] [Other_Earn_3],
          [Vacation_Direct_Cost_Flag] [Vacation_Direct_Cost_Flag],
          [Holiday_Direct_Cost_Flag] [Holiday_Direct_Cost_Flag],
          [Sick_Expense_Direct_Flag] [Sick_Expense_Direct_Flag],
          [Meal_Expense_Direct_Flag] [Meal_Expense_Direct_Flag],
          [OH_Payable_GL] [Overhead_Credit_GL_Account],
          [OH_GL_Account] [Overhead_Debit_GL_Account],
          [Fringe_GL_Expense_List] [Fringe_GL_Expense_List],
          [Work_SDI_GL_Account] [Work_SDI_GL_Account],
          [Retro_GL_Account] [Retro_GL_Account],
          [Retro_Direct_Flag] [Retro_Direct_Flag],
          [Burden_Payable_GL] [Payroll_Burden_Credit_GL_Account],
          [Burden_Expense_GL] [Payroll_Burden_Debit_GL_Account],
          [Equipment_Expense_GL] [Equipment_Expense_GL],
          [Equipment_Expense_Flag] [Equipment_Expense_Flag],
          [County_Unemploy_GL_Expense] [County_Unemploy_GL_Expense],
          [Local_Unemployment_Expense_GL] [Local_Unemployment_Expense_GL],
          [County_Disability_GL_Expense] [County_Disability_GL_Expense],
          [Local_Disability_GL_Expense] [Local_Disability_GL_Expense],
          [Worker_Comp_Expense_GL] [Worker_Comp_Expense_GL],
          [Default_Worker_Comp_Code] [Default_Worker_Comp_Code],
          [JX_GL_Debit_Account] [JX_GL_Debit_Account],
          [JX_GL_Credit_Account] [JX_GL_Credit_Account],
          [Vacation_Accrual_Debit] [Vacation_Accrual_Debit],
          [Vacation_Accrual_Credit] [Vacation_Accrual_Credit],
          [Holiday_Accrual_Debit] [Holiday_Accrual_Debit],
          [Holiday_Accrual_Credit] [Holiday_Accrual_Credit],
          [Sick_Pay_Accrual_Debit] [Sick_Pay_Accrual_Debit],
          [Sick_Pay_Accrual_Credit] [Sick_Pay_Accrual_Credit],
          [Addon_Allocation_GL_Account] [Addon_Allocation_GL_Account],
          [Std_Cost_Variance_GL_Account] [Std_Cost_Variance_GL_Account],
          [Dir_Cost_Adjustment_GL_Account] [Dir_Cost_Adjustment_GL_Account],
          [Post_With_Standard_Rates] [Post_With_Standard_Rates]
          FROM [PR_DEPARTMENT_MC] WITH (NOLOCK)  WHERE Company_Code = @CompanyCode", new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
