/*
 * Reads employees from PRM_MASTER__EMPLOYEE as JSON objects, leaving out the blacklisted year,
 * quarter and month total columns. Each employee's row from PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS is
 * attached under a __custom_fields property. The same GetEmployees path serves both the full read
 * that Sage300DataReaderBase pulls through GetSage300Objects and the single-employee read that
 * GetCachedChanges offers the add and change handlers. An empty employee id means all employees; a
 * non-empty one filters both the master read and the custom-field read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GnetLogger;
using PriviNia.Tools.RXml;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.SystemInterface.Sage300;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employees
{
    public class EmployeeDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<SystemInterfaces.pr._1._Models.EmployeeDto> _sageDataEmployee;
        /// <summary>
        /// Typed as object and used here only to list the non-key columns of the custom-field
        /// table.
        /// </summary>
        private readonly ISageData<object> _sageDataEmployeeCustomFields;

        private readonly string[] PRIMARY_KEY_COLUMNS = { "Employee" };
        /// <summary>
        /// Column names filtered out of the master read, so these totals never appear in the
        /// returned objects or the cached data.
        /// </summary>
        private readonly HashSet<string> _blacklist = new HashSet<string>()
        {
            "Not_Used",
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
        };

        public EmployeeDataReader(Sage300SystemConfig systemConfig, ISageData<_Models.EmployeeDto> sageDataEmployee, ISageData<object> sageDataEmployeeCustomFields) : base(systemConfig)
        {
            _sageDataEmployee = sageDataEmployee;
            _sageDataEmployeeCustomFields = sageDataEmployeeCustomFields;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        /// <summary>
        /// An iterator, so nothing is read until the caller starts enumerating, and rows are
        /// yielded one at a time.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            var employees = GetEmployees();
            foreach (var employee in employees)
            {
                yield return employee;
            }
        }

        /// <summary>
        /// Returns the joined object for one employee id, or null when no row matches; an empty id
        /// would read all employees and return the first one.
        /// </summary>
        public JObject GetCachedChanges(string employee) =>
            GetEmployees(employee).FirstOrDefault();

        private IEnumerable<JObject> GetEmployees(string employee = "")
        {
            var masterEmployee = GetMasterEmployee(employee);
            // With an id, the custom-field read is restricted to that employee, so the join does
            // not load every custom-field row.
            var customFields = string.IsNullOrEmpty(employee)
                ? GetMasterCustomFields("PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS", "PRM_MASTER__EMPLOYEE", PRIMARY_KEY_COLUMNS)
                : GetMasterCustomFields("PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS", "PRM_MASTER__EMPLOYEE", PRIMARY_KEY_COLUMNS, new[] { employee });

            // Matching custom-field rows are joined on the Employee column and placed under
            // __custom_fields. Employee is removed from the child because the parent already
            // carries it.
            var employees = JoinParentAndChildren(masterEmployee, new ChildForJoin()
            {
                Child = customFields,
                ParentPropertyNameToCreate = "__custom_fields",
                ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                Match = CacheWriterExtensions.GetJoinEqualityFunction(PRIMARY_KEY_COLUMNS)
            });
            
            // The non-key column names of the custom-field table are handed to
            // FillEmptyCustomFields together with the joined rows, which gives the final sequence.
            var customFieldAttributesToInclude = _sageDataEmployeeCustomFields.GetNonKeyColumns("PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS");
            return employees.FillEmptyCustomFields(customFieldAttributesToInclude);
        }

        private IEnumerable<JObject> GetMasterEmployee(string employee)
        {
            // For example, employee O'Hara becomes the where clause Employee = 'O''Hara'; an empty
            // id adds no where clause and reads every employee in Employee order.
            var pars = new SageDataReadParameters()
            {
                ColumnFilterExpression = c => !_blacklist.Contains(c.DefaultName),
                TableName = "PRM_MASTER__EMPLOYEE",
                WhereClause = string.IsNullOrEmpty(employee) ? string.Empty : $"Employee = '{employee.Replace("'", "''")}'",
                OrderByFields = new HashSet<string>() { "Employee" }
            };

            return _sageDataEmployee.ReadJObject(pars);
        }
    }
}
