/*
 * Reads per-employee pay totals from PRM_MASTER__EMPLOYEE as JSON objects, keeping only the
 * columns named in a fixed set and sorting rows by Employee. The base class gets the rows through
 * GetSage300Objects and treats Employee as the unique key. The data source is supplied to the
 * constructor and can be replaced later through SetSageData.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_totals
{
    public class EmployeeTotalsDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// This field is not readonly so that SetSageData can replace it. Each read uses whichever
        /// source is set at the moment GetMasterEmployee runs.
        /// </summary>
        private ISageData<EmployeeTotal> _sageDataEmployeeTotals;
        /// <summary>
        /// Lists the columns the read keeps, matched against each column's DefaultName with the
        /// default case-sensitive string comparison, so a name that differs only in case is
        /// dropped. Besides Employee, the set pairs prior and current amounts and hours for year,
        /// quarter and month. The current-month columns carry the VELTEVEX_ prefix as given. The
        /// set ends with the operator, date and time stamps and the row ID and version columns. The
        /// set is static, so every instance shares it.
        /// </summary>
        private static readonly HashSet<string> DefaultPropertySet = new HashSet<string>()
        {
            "Employee",
            "Prior_Year_Regular_Pay",
            "YTD_Regular_Pay",
            "Prior_Year_Overtime_Pay",
            "YTD_Overtime_Pay",
            "Prior_Year_Other_Pay",
            "YTD_Other_Pay",
            "Prior_Year_Gross_Pay",
            "YTD_Gross_Pay",
            "Prior_Year_Employee_Taxes",
            "YTD_Employee_Taxes",
            "Prior_Yr_Misc_Deductions",
            "YTD_Misc_Deductions",
            "Prior_Yr_Direct_Deposits",
            "YTD_Direct_Deposits",
            "Prior_Year_Net_Pay",
            "YTD_Net_Pay",
            "Prior_Year_Regular_Hours",
            "YTD_Regular_Hours",
            "Prior_Year_Overtime_Hours",
            "YTD_Overtime_Hours",
            "Prior_Year_Employer_Taxes",
            "YTD_Employer_Taxes",
            "Prior_Year_Fringes",
            "YTD_Fringes",
            "Prior_Qtr_Regular_Pay",
            "QTD_Regular_Pay",
            "Prior_Qtr_Overtime_Pay",
            "QTD_Overtime_Pay",
            "Prior_Qtr_Other_Pay",
            "QTD_Other_Pay",
            "Prior_Qtr_Gross_Pay",
            "QTD_Gross_Pay",
            "Prior_Qtr_Employee_Taxes",
            "QTD_Employee_Taxes",
            "Prior_Qtr_Misc_Deductions",
            "QTD_Misc_Deductions",
            "Prior_Qtr_Direct_Deposits",
            "QTD_Direct_Deposits",
            "Prior_Qtr_Net_Pay",
            "QTD_Net_Pay",
            "Prior_Qtr_Regular_Hours",
            "QTD_Regular_Hours",
            "Prior_Qtr_Overtime_Hours",
            "QTD_Overtime_Hours",
            "Prior_Qtr_Employer_Taxes",
            "QTD_Employer_Taxes",
            "Prior_Qtr_Fringes",
            "QTD_Fringes",
            "Prior_Month_Regular_Pay",
            "VELTEVEX_Regular_Pay",
            "Prior_Month_Overtime_Pay",
            "VELTEVEX_Overtime_Pay",
            "Prior_Month_Other_Pay",
            "VELTEVEX_Other_Pay",
            "Prior_Month_Gross_Pay",
            "VELTEVEX_Gross_Pay",
            "Prior_Mth_Employee_Taxes",
            "VELTEVEX_Employee_Taxes",
            "Prior_Mth_Misc_Deductions",
            "VELTEVEX_Misc_Deductions",
            "Prior_Mth_Direct_Deposits",
            "VELTEVEX_Direct_Deposits",
            "Prior_Month_Net_Pay",
            "VELTEVEX_Net_Pay",
            "Prior_Month_Regular_Hours",
            "VELTEVEX_Regular_Hours",
            "Prior_Mth_Overtime_Hours",
            "VELTEVEX_Overtime_Hours",
            "Prior_Mth_Employer_Taxes",
            "VELTEVEX_Employer_Taxes",
            "Prior_Month_Fringes",
            "VELTEVEX_Fringes",
            "Operator_Stamp",
            "Date_Stamp",
            "Time_Stamp",
            "Row_ID",
            "Row_Version",
        };

        /// <summary>
        /// Later reads use the new source. An enumerable already returned by an earlier read stays
        /// bound to the source that produced it.
        /// </summary>
        public void SetSageData(ISageData<EmployeeTotal> sageData)
        {
            _sageDataEmployeeTotals = sageData;
        }

        public EmployeeTotalsDataReader(Sage300SystemConfig systemConfig,
                                        ISageData<EmployeeTotal> sageDataEmployeeTotals) : base(systemConfig)
        {
            _sageDataEmployeeTotals = sageDataEmployeeTotals;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetMasterEmployee();
        }

        /// <summary>
        /// Employee alone identifies a row, and it is also the column the read sorts by.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "Employee" };

        IEnumerable<JObject> GetMasterEmployee()
        {
            // The column filter passes only columns whose DefaultName is in DefaultPropertySet, so
            // the rest of the employee table's columns are not asked for.
            var readParameters = new SageDataReadParameters
            {
                ColumnFilterExpression = c => DefaultPropertySet.Contains(c.DefaultName),
                TableName = "PRM_MASTER__EMPLOYEE",
                OrderByFields = new HashSet<string>()
                {
                    "Employee",
                }
            };

            return _sageDataEmployeeTotals.ReadJObject(readParameters);
        }

    }
}
