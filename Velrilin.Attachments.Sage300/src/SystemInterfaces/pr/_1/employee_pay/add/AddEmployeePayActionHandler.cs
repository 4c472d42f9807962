/*
 * Adds an employee pay row to PRM_MASTER__EMPLOYEE_PAY. Before the insert, it looks up the pay
 * type and default calculation method for the given Pay_ID in a second data source. After the add,
 * it reads the stored row back as a cache update, keyed by Employee, Pay_ID and Pay_Type.
 */
using System.Collections.Generic;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.SystemInterface.Sage300;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_pay.@add
{
    public class AddEmployeePayActionHandler : AddHandlerBase<EmployeePay, EmployeePayDataReader, EmployeePayValidator>
    {
        /// <summary>
        /// Second data source, which EmployeePayUtils.GetPayTypeCalcMethod uses to resolve a
        /// Pay_ID.
        /// </summary>
        private readonly ISageData<object> _sageDataPay;

        #region Constructors

        public AddEmployeePayActionHandler(
            Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            ISageConnection sageConnection,
            ISageData<EmployeePay> sageDataEmployee,
            ISageData<object> sageDataPay,
            EmployeePayValidator employeeValidator) : base(systemConfig, logger, organizationContext, sageConnection, sageDataEmployee, null, employeeValidator, "PRM_MASTER__EMPLOYEE_PAY")
        {
            _sageDataPay = sageDataPay;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Unlike the change handler, this does not check Pay_ID before the lookup.
        /// </summary>
        protected override void ApplyDefaultValues(EmployeePay sageData)
        {
            (var payType, var calcMethod) = EmployeePayUtils.GetPayTypeCalcMethod(sageData.Pay_ID, _sageDataPay);
            // Pay_Type is always replaced with the looked-up value, even when the caller supplied
            // one; Calc_Method takes the looked-up value only when it is blank.
            sageData.Pay_Type = payType;
            if (string.IsNullOrEmpty(sageData.Calc_Method))
                sageData.Calc_Method = calcMethod;
            if (string.IsNullOrEmpty(sageData.Frequency))
                sageData.Frequency = EmployeePayFreq.Check.ToString();
            if (string.IsNullOrEmpty(sageData.Period))
                sageData.Period = EmployeePayPeriod.Check.ToString();
        }

        /// <summary>
        /// Pay_Type in the result is the derived value that ApplyDefaultValues set.
        /// </summary>
        protected override ActionHandlerReturn GetResults(EmployeePay sageObject, EmployeePayDataReader dataReader)
        {
            var result = new ActionHandlerReturn
            {
                Result = new AddEmployeePayResult
                {
                    Employee = sageObject.Employee,
                    Pay_ID = sageObject.Pay_ID,
                    Pay_Type = sageObject.Pay_Type
                }
            };

            // The key has three parts; Employee "100", Pay_ID "5" and Pay_Type "T" give
            // "natural/100/5/T".
            var cacheChanges = dataReader.GetCachedChanges(sageObject);
            result.CacheChanges = new Dictionary<string, object>
            {
                {
                    "pr/1/data/employee_pays",
                    new List<CacheChange> { new CacheChange { Key = $"natural/{sageObject.Employee}/{sageObject.Pay_ID}/{sageObject.Pay_Type}", Operation = CacheChange.Operations.update.ToString(), Data = cacheChanges } }
                }
            };
            return result;
        }
        #endregion
    }

    public class AddEmployeePayResult
    {
        #region Public Properties
        public string Employee { get; set; }
        public string Pay_ID { get; set; }
        public string Pay_Type { get; set; }
        #endregion
    }
}
