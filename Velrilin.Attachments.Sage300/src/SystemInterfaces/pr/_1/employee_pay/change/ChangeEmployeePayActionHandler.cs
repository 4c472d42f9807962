/*
 * Changes an existing employee pay row with a partial update. GetObjectWithChanges fills in the
 * defaults on the input key, reads the current row, merges the input properties over it and
 * collects the named fields. GetUpdateParameters writes only those fields that are not
 * blacklisted. GetResults re-reads the row into the employee_pays cache, under a key that includes
 * the derived Pay_Type.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.Core.InterfaceSystem;
using Velrilin.SystemInterface.Sage300;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_pay.change
{
    public class ChangeEmployeePayActionHandler : ChangeHandlerBase<EmployeePay, EmployeePayDataReader, EmployeePayValidator>
    {
        private readonly ISageData<object> _sageDataPay;

        /// <summary>
        /// Accumulated unit and pay totals plus Row_ID and the fund columns; these are left out of
        /// every update and set to null in the merged object.
        /// </summary>
        private readonly HashSet<string> _blackList = new()
        {
            "Prior_Year_Units",
            "YTD_Units",
            "Prior_Year_Pay",
            "YTD_Pay",
            "Prior_Qtr_Units",
            "QTD_Units",
            "Prior_Qtr_Pay",
            "QTD_Pay",
            "Prior_Month_Units",
            "VELTEVEX_Units",
            "Prior_Month_Pay",
            "VELTEVEX_Pay",
            "Row_ID",
            "Fund_ID",
            "Fund_Member_ID"
        };

        public ChangeEmployeePayActionHandler(
            Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            ISageConnection sageConnection,
            ISageData<EmployeePay> sageData,
            ISageData<object> sageDataPay,
            EmployeePayValidator validator) : base(systemConfig, logger, organizationContext, sageConnection, sageData, null, validator, "PRM_MASTER__EMPLOYEE_PAY")
        {
            _sageDataPay = sageDataPay;
        }

        protected override void ApplyDefaultValues(EmployeePay sageData)
        {
            // The pay type lookup runs only when Pay_ID has non-blank text, so a change that omits
            // Pay_ID keeps the Pay_Type and Calc_Method it has; Frequency and Period defaults
            // still apply.
            if (!string.IsNullOrWhiteSpace(sageData.Pay_ID))
            {
                (var payType, var calcMethod) = EmployeePayUtils.GetPayTypeCalcMethod(sageData.Pay_ID, _sageDataPay);
                sageData.Pay_Type = payType;
                if (string.IsNullOrEmpty(sageData.Calc_Method))
                    sageData.Calc_Method = calcMethod;
            }
            if (string.IsNullOrEmpty(sageData.Frequency))
                sageData.Frequency = EmployeePayFreq.Check.ToString();
            if (string.IsNullOrEmpty(sageData.Period))
                sageData.Period = EmployeePayPeriod.Check.ToString();
        }

        /// <summary>
        /// Success is always true here; the cache data is null if the re-read finds no row.
        /// </summary>
        protected override ActionHandlerReturn GetResults(EmployeePay sageObject, EmployeePayDataReader dataReader)
        {
            var result = new ActionHandlerReturn { Result = new PrChangeResult { Success = true } };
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


        /// <summary>
        /// Both conditions must hold for a column to be written: it is not blacklisted, and its
        /// name appeared in the input.
        /// </summary>
        protected override SageDataUpdateParameters<EmployeePay> GetUpdateParameters(string tableName, EmployeePay sageObject, HashSet<string> fieldsToUpdate)
        {
            return new SageDataUpdateParameters<EmployeePay>
            {
                TableName = tableName,
                Input = sageObject,
                ColumnFilterExpression = c => !_blackList.Contains(c.DefaultName) && fieldsToUpdate.Contains(c.DefaultName)
            };
        }

        /// <summary>
        /// Unlike the fringe handler, a null key is caught and treated as not found instead of
        /// being passed to the reader.
        /// </summary>
        protected override (EmployeePay, HashSet<string>, bool) GetObjectWithChanges(ActionInstance actionInstance)
        {
            var inputObject = JObject.Parse(actionInstance.InputJson);
            var prkey = inputObject["__key"].ToObject<EmployeePay>();

            JObject cachedChanges = null;
            if (prkey != null)
            {
                // The defaults and the looked-up Pay_Type are applied to the key before the read,
                // so the key carries them when it goes to GetCachedChanges.
                ApplyDefaultValues(prkey);
                cachedChanges = _dataReader.GetCachedChanges(prkey);
            }
            if (cachedChanges == null)
                return (null, null, false);

            var fieldsToUpdate = new HashSet<string>();
            // Input values replace stored ones, and new names are added; every input name, "__key"
            // included, goes into fieldsToUpdate.
            foreach (var property in inputObject.OfType<JProperty>())
            {
                if (cachedChanges[property.Name] != null)
                    cachedChanges[property.Name] = property.Value;
                else
                    cachedChanges.Add(property);

                fieldsToUpdate.Add(property.Name);
            }

            // Blacklisted properties are nulled so the deserialized object carries no values for
            // them; the update filter also leaves them out.
            foreach (var blackProp in _blackList)
                cachedChanges[blackProp] = null;

            // The third element is false here and on the not-found return above.
            return new(cachedChanges.ToObject<EmployeePay>(), fieldsToUpdate, false);
        }
    }
}
