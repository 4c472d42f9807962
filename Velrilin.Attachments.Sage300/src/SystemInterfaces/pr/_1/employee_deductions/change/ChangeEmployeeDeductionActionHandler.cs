/*
 * Updates an existing employee deduction row in PRM_MASTER__EMPLOYEE_DEDUCT through
 * ChangeHandlerBase. GetObjectWithChanges merges the request JSON over the row the data reader
 * returns, records which properties the request named, and blanks the blacklisted columns.
 * GetUpdateParameters then limits the update to named, non-blacklisted columns. GetResults reports
 * success with the cache changes built by EmployeeDeductionsUtils.
 */
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.Core.InterfaceSystem;
using Dapper;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_deductions.change
{
    public class ChangeEmployeeDeductionActionHandler : ChangeHandlerBase<EmployeeDeduction, EmployeeDeductionsDataReader,
        EmployeeDeductionsValidator>
    {
        /// <summary>
        /// These columns are never written by a change: they are excluded from the update filter
        /// and also set to null in the merged object, so input values for them are discarded.
        /// </summary>
        private readonly HashSet<string> _blackList = new HashSet<string>()
        {
            "Prior_Year_Deduction",
            "YTD_Deduction",
            "Prior_Qtr_Deduction",
            "QTD_Deduction",
            "Prior_Month_Deduction",
            "VELTEVEX_Deduction",
            "Transfer_Deduction",
            "Row_ID",
        };

        public ChangeEmployeeDeductionActionHandler(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, ISageConnection sageConnection,
            ISageData<EmployeeDeduction> sageData,
            EmployeeDeductionsValidator validator) : base(systemConfig, logger, organizationContext, sageConnection, sageData, null, validator, "PRM_MASTER__EMPLOYEE_DEDUCT")
        {

        }

        protected override void ApplyDefaultValues(EmployeeDeduction sageData)
        {
            EmployeeDeductionsUtils.ApplyDefaultValues(ref sageData);
        }

        protected override ActionHandlerReturn GetResults(EmployeeDeduction sageObject, EmployeeDeductionsDataReader dataReader)
        {
            return new ActionHandlerReturn()
            {
                Result = new PrChangeResult()
                {
                    Success = true
                },
                CacheChanges = EmployeeDeductionsUtils.GetCachedChanges(sageObject, dataReader)
            };
        }

        /// <summary>
        /// A column is written only when the request named it and it is not blacklisted; for
        /// example, a request naming YTD_Deduction and one ordinary column writes only that
        /// ordinary column.
        /// </summary>
        protected override SageDataUpdateParameters<EmployeeDeduction> GetUpdateParameters(string tableName, EmployeeDeduction sageObject,
            HashSet<string> fieldsToUpdate)
        {
            return new SageDataUpdateParameters<EmployeeDeduction>()
            {
                TableName = tableName,
                Input = sageObject,
                ColumnFilterExpression = c =>
                    !_blackList.Contains(c.DefaultName) && fieldsToUpdate.Contains(c.DefaultName)
            };
        }

        protected override (EmployeeDeduction, HashSet<string>, bool) GetObjectWithChanges(
            ActionInstance actionInstance)
        {
            var input = JObject.Parse(actionInstance.InputJson);
            // The __key object is read as an EmployeeDeduction and used to fetch the current row;
            // when none comes back, an all-null tuple is returned.
            var key = input["__key"].ToObject<EmployeeDeduction>();
            var changes = _dataReader.GetCachedChanges(key);
            if (changes == null)
            {
                return (null, null, false);
            }
            var fieldsChanged = new HashSet<string>();
            foreach (var input_property in input.OfType<JProperty>())
            {
                // The JObject indexer gives null only for an absent property, so properties
                // already in the row are overwritten, even when their value is JSON null, and new
                // ones are appended.
                if (changes[input_property.Name] != null)
                {
                    changes[input_property.Name] = input_property.Value;
                }
                else
                {
                    changes.Add(input_property);
                }
                // Every top-level input property is recorded, __key included; this set later
                // decides which columns GetUpdateParameters lets through.
                fieldsChanged.Add(input_property.Name);
            }

            foreach (var blackListProperty in _blackList)
            {
                changes[blackListProperty] = null;
            }
            // The third element is always false here; it is the flag the employee handler uses for
            // custom-field changes.
            return (changes.ToObject<EmployeeDeduction>(), fieldsChanged, false);
        }
    }
}
