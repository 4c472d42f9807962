/*
 * Reads employee work-state rows from PRM_MASTER__EMPLOYEE_STATE as JSON objects for the add and
 * change handlers. The Employee and Work_State pair serves as the unique key reported to the base
 * reader, as the sort order and as the filter for a single-row lookup. With no key object,
 * GetSage300Objects reads the whole table.
 */
using System.Collections.Generic;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_states
{
    public class EmployeeStateDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<EmployeeState> _sageDataEmployeeState;
        /// <summary>
        /// Shared by UniqueProperties and the ORDER BY set, so the reported key and the sort order
        /// stay the same two columns.
        /// </summary>
        private readonly List<string> PRIMARY_KEY_COLUMNS = new List<string> { "Employee", "Work_State" };

        public EmployeeStateDataReader(
            Sage300SystemConfig systemConfig, 
            ISageData<EmployeeState> sageDataEmployeeState
        ) : base(systemConfig) 
        {
            _sageDataEmployeeState = sageDataEmployeeState;
        }

        protected override IEnumerable<string> UniqueProperties
        {
            get
            {
                // ToArray hands out a copy, so callers of the property cannot alter the list used
                // for ordering.
                return PRIMARY_KEY_COLUMNS.ToArray();
            }
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetEmployeeStates();
        }

        /// <summary>
        /// Returns the first matching row, or null when the pair is not stored.
        /// </summary>
        public JObject GetCachedChanges(EmployeeState employeeStateTax)
        {
            return GetEmployeeStates(employeeStateTax).FirstOrDefault();
        }

        private IEnumerable<JObject> GetEmployeeStates(EmployeeState employeeStateTax = null)
        {
            // Single quotes are doubled, so a value like O'Neil becomes 'O''Neil' inside the SQL
            // literal. A null key field interpolates as an empty literal.
            SageDataReadParameters parameters = new SageDataReadParameters
            {
                TableName = "PRM_MASTER__EMPLOYEE_STATE",
                WhereClause = employeeStateTax == null ? 
                    string.Empty : 
                    $"Employee = '{employeeStateTax.Employee?.Replace("'", "''")}' and Work_State = '{employeeStateTax.Work_State?.Replace("'", "''")}'",
                OrderByFields = new HashSet<string>(PRIMARY_KEY_COLUMNS)
            };
            
            return _sageDataEmployeeState.ReadJObject(parameters, true);
        }
    }
}
