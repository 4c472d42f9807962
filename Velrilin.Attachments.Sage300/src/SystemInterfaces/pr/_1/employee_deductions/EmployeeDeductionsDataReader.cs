/*
 * Reads employee deduction rows from PRM_MASTER__EMPLOYEE_DEDUCT and turns a stored deduction into
 * an action result plus a cache update. EmployeeDeductionsUtils fills blank fields with defaults
 * and builds the result. To build the cache entry, it calls back into
 * EmployeeDeductionsDataReader, which re-reads the one row keyed by Employee and Deduction_ID. The
 * base reader pulls every row through GetSage300Objects, while GetCachedChanges narrows the same
 * query to one key.
 */
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Newtonsoft.Json.Linq;
using Velrilin.SystemInterface.Sage300;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_deductions
{
    public class EmployeeDeductionsResult
    {
        #region Public Properties
        public string Employee { get; set; }

        public string Deduction_ID { get; set; }
        #endregion
    }
    public static class EmployeeDeductionsUtils
    {
        #region Public Methods
        /// <summary>
        /// Only null or empty fields are filled, so values the caller gave are kept: Calc_Method
        /// gets the Default member name, and Frequency and Period get the Check member names.
        /// </summary>
        public static void ApplyDefaultValues(ref EmployeeDeduction sageData)
        {
            if (string.IsNullOrEmpty(sageData.Calc_Method))
                sageData.Calc_Method = EmployeeDeductCalcMethod.Default.ToString();
            if (string.IsNullOrEmpty(sageData.Frequency))
                sageData.Frequency = EmployeeDeductFreq.Check.ToString();
            if (string.IsNullOrEmpty(sageData.Period))
                sageData.Period = EmployeeDeductPeriod.Check.ToString();
        }

        /// <summary>
        /// Echoes the two key fields as the result and attaches the cache update built from a fresh
        /// read of the row.
        /// </summary>
        public static ActionHandlerReturn GetResults(EmployeeDeduction sageObject, EmployeeDeductionsDataReader dataReader)
        {
            return new ActionHandlerReturn
            {
                Result = new EmployeeDeductionsResult { Employee = sageObject.Employee, Deduction_ID = sageObject.Deduction_ID },
                CacheChanges = GetCachedChanges(sageObject, dataReader)
            };
        }

        /// <summary>
        /// Builds one update entry under the employee_deductions data path, keyed by the natural
        /// key; for Employee "100" and Deduction_ID "401K" the key is "natural/100/401K".
        /// </summary>
        public static Dictionary<string, object> GetCachedChanges(EmployeeDeduction sageObject, EmployeeDeductionsDataReader dataReader)
        {
            // This is null when no row matches the key, and the update entry then carries null
            // data.
            var cacheChanges = dataReader.GetCachedChanges(sageObject);
            var result = new Dictionary<string, object>
            {
                {
                    "pr/1/data/employee_deductions",
                    new List<CacheChange> { new CacheChange { Key = $"natural/{sageObject.Employee}/{sageObject.Deduction_ID}", Operation = CacheChange.Operations.update.ToString(), Data = cacheChanges } }
                }
            };
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Reader for the deduction table; a row is identified by the pair of columns named in
    /// UniqueProperties.
    /// </summary>
    public class EmployeeDeductionsDataReader : Sage300DataReaderBase
    {
        #region Private Fields

        private readonly ISageData<EmployeeDeduction> _sageDataEmployeeDeductions;
        #endregion

        #region Constructors
        public EmployeeDeductionsDataReader(Sage300SystemConfig systemConfig, ISageData<EmployeeDeduction> sageData, ISageData<object> sageDataCustomFields = null) : base(systemConfig)
        {
            _sageDataEmployeeDeductions = sageData;
        }
        #endregion

        #region Protected/Private Methods
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetEmployeeDeductions();
        }
        #endregion

        #region Public Methods
        public JObject GetCachedChanges(EmployeeDeduction employeeDeductions)
        {
            // Takes the first matching row, or null if the key matched nothing.
            return GetEmployeeDeductions(employeeDeductions).FirstOrDefault();
        }
        /// <summary>
        /// The order matters: GetEmployeeDeductions reads elements [0] and [1] of this list as its
        /// sort columns, so it must keep at least two entries.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { nameof(EmployeeDeduction.Employee), nameof(EmployeeDeduction.Deduction_ID) };

        private IEnumerable<JObject> GetEmployeeDeductions(EmployeeDeduction employeeDeduction = null)
        {
            // With no argument the where clause is empty and every row is read; otherwise single
            // quotes are doubled so a value such as O'Neil becomes 'O''Neil' inside the literal.
            var readParms = new SageDataReadParameters
            {
                TableName = "PRM_MASTER__EMPLOYEE_DEDUCT",
                WhereClause = employeeDeduction == null ? string.Empty : $"Employee = '{employeeDeduction.Employee?.Replace("'", "''")}' AND Deduction_ID = '{employeeDeduction.Deduction_ID?.Replace("'", "''")}'",
                OrderByFields = new HashSet<string> { UniqueProperties.Select(s => s).ToArray()[0], UniqueProperties.Select(s => s).ToArray()[1] }
            };

            return _sageDataEmployeeDeductions.ReadJObject(readParms, true);
        }
        #endregion
    }
}
