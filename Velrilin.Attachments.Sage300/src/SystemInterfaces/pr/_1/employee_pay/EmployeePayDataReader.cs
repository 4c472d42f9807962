using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System;
using System.Collections.Generic;
using System.Linq; // Ensure LINQ is included for .FirstOrDefault()

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_pay
{
    /// <summary>
    /// Reads employee pay rows. Rows are unique on Employee, Pay_ID and Pay_Type.
    /// </summary>
    public class EmployeePayDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<EmployeePay> _sageDataEmployeePay;

        public EmployeePayDataReader(
            Sage300SystemConfig systemConfig, 
            ISageData<EmployeePay> sageDataEmployeePay,
            ISageData<object> sageDataCustomFields
        ) : base(systemConfig)
        {
            _sageDataEmployeePay = sageDataEmployeePay;
        }

        protected override IEnumerable<string> UniqueProperties
        {
            get
            {
                return new []
                {
                    "Employee", "Pay_ID", "Pay_Type"
                };
            }
        }
        
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetEmployeesPay();
        }

        public JObject GetCachedChanges(EmployeePay employeePay)
        {
            // The lookup filters on Employee and Pay_ID only. When several rows match, the first
            // row returned is used.
            return GetEmployeesPay(employeePay).FirstOrDefault();
        }

        /// <summary>
        /// With no argument every pay row is read, ordered by Employee. Quotes are doubled before
        /// they go into the filter text.
        /// </summary>
        private IEnumerable<JObject> GetEmployeesPay(EmployeePay employeePay = null)
        {
            SageDataReadParameters parameters = new SageDataReadParameters
            {
                TableName = "PRM_MASTER__EMPLOYEE_PAY",
                WhereClause = employeePay == null ? 
                    string.Empty : 
                    $"Employee = '{employeePay.Employee?.Replace("'", "''")}' and Pay_ID = '{employeePay.Pay_ID?.Replace("'", "''")}'",
                OrderByFields = new HashSet<string>
                {
                    "Employee",
                }
            };

            return _sageDataEmployeePay.ReadJObject(parameters, true);
        }
    }

    
    public static class EmployeePayUtils
    {
        /// <summary>
        /// Retrieves Pay Type and Calculation Method for a given pay ID.
        /// </summary>
        /// <param name="payId">The ID of the Pay Code to look up.</param>
        /// <param name="sageData">The SageData service for data access.</param>
        /// <returns>A tuple containing the Pay Type and Calculation Method as strings.</returns>
        /// <exception cref="Exception">Thrown if the Pay ID is not found in the system table.</exception>
        public static (string payType, string calcMethod) GetPayTypeCalcMethod(string payId, ISageData<object> sageData)
        {
            // Quotes are doubled so that the Pay_ID stays inside the SQL literal. A null payId
            // leaves the literal empty.
            var payParams = new SageDataReadParameters
            {
                TableName = "PRS_SYSTEM__PAY",
                WhereClause = $"Pay_ID = '{payId?.Replace("'", "''")}'"
            };
            
            // Use FirstOrDefault() to retrieve the first record (LINQ extension method)
            var payResult = sageData.ReadJObject(payParams, false).FirstOrDefault();
            
            // Check if a record was actually found
            if (payResult != null)
            {
                // Both columns are expected on the row. A missing column would make the indexer
                // return null, and ToString would then fail.
                return (payResult["Pay_Type"].ToString(), payResult["Calc_Method"].ToString());
            }
            else
            {
                // If no Pay ID is found, throw an exception.
                throw new Exception($"Pay_ID not found: {payId}");
            }
        }
    }
}
