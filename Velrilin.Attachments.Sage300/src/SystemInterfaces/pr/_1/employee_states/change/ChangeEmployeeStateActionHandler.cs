/*
 * Applies a partial update to one employee work-state row in PRM_MASTER__EMPLOYEE_STATE.
 * GetObjectWithChanges reads the row named by the request's __key, merges the request into it and
 * returns the object with the set of fields to write. GetUpdateParameters then limits the write to
 * those fields minus a fixed blacklist, and GetResults re-reads the row to refresh the
 * employee_states cache. Accumulated pay, hours, day and week totals, audit stamps and row
 * tracking columns are in the blacklist, so a request cannot set them even if it names them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GnetLogger;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.Core.InterfaceSystem;
using Velrilin.SystemInterface.Sage300;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_states.change
{
    public class ChangeEmployeeStateActionHandler
        : ChangeHandlerBase<EmployeeState, EmployeeStateDataReader, EmployeeStateValidator>
    {
        /// <summary>
        /// Matched against SageColumn.DefaultName, so entries must be exact column names. Any
        /// column listed here is never written by this handler, whatever the request contains.
        /// </summary>
        private readonly HashSet<string> _blackList = new HashSet<string>
        {
            "Operator_Stamp",
            "Date_Stamp",
            "Time_Stamp",
            "Row_ID",
            "Row_Version",

            "Prior_Year_Regular_Pay",
            "YTD_Regular_Pay",
            "Prior_Year_Overtime_Pay",
            "YTD_Overtime_Pay",
            "Prior_Year_Other_Pay",
            "YTD_Other_Pay",
            "Prior_Year_Gross_Pay",
            "YTD_Gross_Pay",
            
            "Prior_Year_Regular_Hours",
            "YTD_Regular_Hours",
            "Prior_Year_Overtime_Hours",
            "YTD_Overtime_Hours",
            "Prior_Year_Days",
            "YTD_Days",
            "Prior_Year_Weeks",
            "YTD_Weeks",
            
            "Prior_Qtr_Regular_Pay",
            "QTD_Regular_Pay",
            "Prior_Qtr_Overtime_Pay",
            "QTD_Overtime_Pay",
            "Prior_Qtr_Other_Pay",
            "QTD_Other_Pay",
            "Prior_Qtr_Gross_Pay",
            "QTD_Gross_Pay",
            
            "Prior_Qtr_Regular_Hours",
            "QTD_Regular_Hours",
            "Prior_Qtr_Overtime_Hours",
            "QTD_Overtime_Hours",
            "Prior_Qtr_Days",
            "QTD_Days",
            "Prior_Qtr_Weeks",
            "QTD_Weeks",
            
            "Prior_Month_Regular_Pay",
            "VELTEVEX_Regular_Pay",
            "Prior_Month_Overtime_Pay",
            "VELTEVEX_Overtime_Pay",
            "Prior_Month_Other_Pay",
            "VELTEVEX_Other_Pay",
            "Prior_Month_Gross_Pay",
            "VELTEVEX_Gross_Pay",

            "Prior_Month_Regular_Hours",
            "VELTEVEX_Regular_Hours",
            "Prior_Month_Overtime_Hour",
            "VELTEVEX_Overtime_Hours",
            "Prior_Month_Days",
            "VELTEVEX_Days",
            "Prior_Month_Weeks",
            "VELTEVEX_Weeks",
            
            "Use_Fed_Status__Exemp",
            "Spouses_Soc_Sec_Num",
            "Employee_State_Notes"
        };
        
        public ChangeEmployeeStateActionHandler(
            Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            ISageConnection sageConnection,
            ISageData<EmployeeState> sageDataEmployee,
            ISageData<object> sageDataEmployeeCustomFields,
            EmployeeStateValidator employeeTaxValidator
        ) : base(
            systemConfig,
            logger,
            organizationContext,
            sageConnection,
            sageDataEmployee,
            sageDataEmployeeCustomFields,
            employeeTaxValidator,
            "PRM_MASTER__EMPLOYEE_STATE")
        {
        }

        /// <summary>
        /// Failure returned when no row exists for the requested key, naming both key fields as the
        /// source.
        /// </summary>
        protected override QueuedActionHandlerOutcome EntityNotFoundResponse()
        {
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
            {
                Code = "Not Found",
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        // Collection initializer syntax adds both key names to the Source
                        // collection the ActionError already holds, rather than assigning a new
                        // one.
                        Source = {"Employee", "Work_State"},
                        Text = $"The specified Employee and Work_State combination does not exist for the Employee."
                    }
                }
            });
        }

        protected override EmployeeStateDataReader CreateDataReader(
            Sage300SystemConfig systemConfig, 
            ISageData<EmployeeState> sageData,
            ISageData<object> sageDataCustomFields)
        {
            return new EmployeeStateDataReader(systemConfig, sageData);
        }

        protected override ActionHandlerReturn GetResults(
            EmployeeState sageObject,
            EmployeeStateDataReader taxDataReader)
        {
            // Success only reports that the update ran; the stored values travel through
            // CacheChanges.
            ActionHandlerReturn actionHandlerReturn = new ActionHandlerReturn
            {
                Result = new PrChangeResult {Success = true},
            };
            
            // Re-read after the update, so the cache receives the row as stored rather than the
            // request body.
            var cachedChanges = taxDataReader.GetCachedChanges(sageObject);

            actionHandlerReturn.CacheChanges = new Dictionary<string, object>
            {
                {
                    "pr/1/data/employee_states",
                    new List<CacheChange>
                    {
                        new CacheChange
                        {
                            // Same natural/{Employee}/{Work_State} shape as the add handler, for
                            // example natural/E100/CA, so this entry addresses the one the add
                            // wrote.
                            Key = $"natural/{sageObject.Employee}/{sageObject.Work_State}",
                            Operation = CacheChange.Operations.insert.ToString(),
                            Data = cachedChanges
                        }
                    }
                }
            };
            return actionHandlerReturn;
        }

        protected override SageDataUpdateParameters<EmployeeState> GetUpdateParameters(
            string tableName, EmployeeState sageObject, HashSet<string> fieldsToUpdate)
        {
            SageDataUpdateParameters<EmployeeState> updateParameters = new SageDataUpdateParameters<EmployeeState>();
            updateParameters.TableName = tableName;
            updateParameters.Input = sageObject;
            // A column is written only when both checks pass. For example, if fieldsToUpdate holds
            // YTD_Gross_Pay and one other column, only the other column is written because
            // YTD_Gross_Pay is blacklisted. An empty set writes no columns.
            updateParameters.ColumnFilterExpression = (SageColumn c) =>
                !_blackList.Contains(c.DefaultName) && 
                (fieldsToUpdate.Contains(c.DefaultName));
            return updateParameters;
        }

        protected override (EmployeeState, HashSet<string>, bool) GetObjectWithChanges(
            ActionInstance actionInstance)
        {
            // InputJson must contain a __key object; the Employee and Work_State it deserializes
            // into are what the lookup below uses.
            var actionJObject = JObject.Parse(actionInstance.InputJson);
            
            var keyTable =  actionJObject["__key"].ToObject<EmployeeState>();
            // Loads the current stored row, so the update starts from existing values rather than
            // from the request alone.
            var cachedChanges = _dataReader.GetCachedChanges(keyTable);

            if (cachedChanges == null)
            {
                // No row matches the key, so nulls and false are returned and no update object is
                // built.
                return (null, null, false);
            }
            
            // Merge receives the request and the stored row and returns the field names later
            // filtered in GetUpdateParameters. It runs before the conversion below, so anything it
            // places in cachedChanges reaches the object.
            var fieldsToUpdate = Merge(actionJObject, cachedChanges);

            // The object sent for update is built from the stored row; the third tuple value is
            // always false in this handler.
            var sageData = cachedChanges.ToObject<EmployeeState>();
            return (sageData, fieldsToUpdate, false);
        }
    }
}
