/*
 * Reads employee tax rows from the PRM_MASTER__EMPLOYEE_TAX table as JSON objects keyed by
 * employee and tax ID. The base class pulls the whole table through GetSage300Objects.
 * GetCachedChanges re-reads the single row that matches a given record by building a where clause
 * from that record's two key values.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_taxes
{
    public class EmployeeTaxDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<EmployeeTax> _sageDataEmployeeFederalTax;

        public EmployeeTaxDataReader(Sage300SystemConfig systemConfig,
                                     ISageData<EmployeeTax> sageDataEmployeeFederalTax) : base(systemConfig)
        {
            _sageDataEmployeeFederalTax = sageDataEmployeeFederalTax;
        }
        /// <summary>
        /// These are the same two columns that the single-row where clause filters on.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "Employee", "Tax_ID" };

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetEmployeesFederalTax();
        }
        /// <summary>
        /// Returns the first matching row, or null when no row matches. A null argument leaves the
        /// where clause empty, so the first row of the whole table comes back.
        /// </summary>
        public JObject GetCachedChanges(EmployeeTax employee)
        {
            return GetEmployeesFederalTax(employee).FirstOrDefault();
        }

        /// <summary>
        /// With no record the where clause is empty and every row is read. In both cases rows are
        /// sorted by Employee only.
        /// </summary>
        IEnumerable<JObject> GetEmployeesFederalTax(EmployeeTax employee = null)
        {
            var readParameters = new SageDataReadParameters
            {
                TableName = "PRM_MASTER__EMPLOYEE_TAX",
                WhereClause = employee == null
                            ? string.Empty
                            : $@"Employee = '{EscapeSqlLiteral(employee.Employee)}' 
								AND Tax_ID = '{EscapeSqlLiteral(employee.Tax_ID)}'",
                OrderByFields = new HashSet<string>()
                {
                    "Employee",
                }
            };
            
            return _sageDataEmployeeFederalTax.ReadJObject(readParameters);
        }

        /// <summary>
        /// Converts the value to text, where null gives an empty string, and doubles each single
        /// quote so the value stays inside its quoted literal; for example AB'C becomes AB''C.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return $"{value}".Replace("'", "''");
        }
    }
}
