/*
 * Reads rows of PRM_MASTER__EMPLOYEE_FRINGE as JSON objects. The base reader gets all rows through
 * GetSage300Objects, while GetCachedChanges filters the same query down to one Employee and
 * Fringe_ID pair for the add and change handlers.
 */
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_fringes
{
    public class EmployeeFringeDataReader : Sage300DataReaderBase
    {
        #region Private Fields

        private readonly ISageData<EmployeeFringe> _sageDataEmployeeFringes;
        #endregion

        #region Constructor
        public EmployeeFringeDataReader(Sage300SystemConfig systemConfig, ISageData<EmployeeFringe> sageDataEmployeeFringes) : base(systemConfig)
        {
            _sageDataEmployeeFringes = sageDataEmployeeFringes;
        }
        #endregion

        #region Protected/Private Methods
        /// <summary>
        /// GetEmployeesFringes uses elements [0] and [1] as its sort columns, so this list needs
        /// both entries, in this order.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { nameof(EmployeeFringe.Employee), nameof(EmployeeFringe.Fringe_ID) };

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetEmployeesFringes();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null when the key matches no row; the change handler treats that as not found.
        /// </summary>
        public JObject GetCachedChanges(EmployeeFringe employeeFringe)
        {
            return GetEmployeesFringes(employeeFringe).FirstOrDefault();
        }

        /// <summary>
        /// A null argument leaves the where clause empty and reads the whole table; otherwise both
        /// key values are quoted, with any single quote doubled.
        /// </summary>
        private IEnumerable<JObject> GetEmployeesFringes(EmployeeFringe employeeFringe = null)
        {
            var readParms = new SageDataReadParameters
            {
                TableName = "PRM_MASTER__EMPLOYEE_FRINGE",
                WhereClause = employeeFringe == null ? string.Empty : $"Employee = '{employeeFringe.Employee?.Replace("'", "''")}' and Fringe_ID = '{employeeFringe.Fringe_ID?.Replace("'", "''")}'",
                OrderByFields = new HashSet<string> { UniqueProperties.Select(s => s).ToArray()[0], UniqueProperties.Select(s => s).ToArray()[1] }
            };

            return _sageDataEmployeeFringes.ReadJObject(readParms, true);
        }
        #endregion
    }
}
