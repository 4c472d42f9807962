/*
 * Adds an employee work-state row to PRM_MASTER__EMPLOYEE_STATE through the shared add pipeline,
 * supplying a reader for that table and the result sent back. After the add, GetResults re-reads
 * the stored row by Employee and Work_State. It returns that row as an insert for the
 * employee_states cache, alongside a result that echoes the two key values.
 */
using System.Collections.Generic;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.Core.InterfaceSystem;
using Velrilin.SystemInterface.Sage300;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_states.add
{
    public class AddEmployeeStateActionHandler
        : AddHandlerBase<EmployeeState, EmployeeStateDataReader, EmployeeStateValidator>
    {
        /// <summary>
        /// The base receives null for its custom-field data source and the table name it writes to.
        /// </summary>
        public AddEmployeeStateActionHandler(
            Sage300SystemConfig systemConfig, 
            ILogger logger, 
            IOrganizationContext organizationContext, 
            ISageConnection sageConnection,
            ISageData<EmployeeState> sageDataEmployee,
            ISageData<object> sageDataCustomObjects,
            EmployeeStateValidator employeeTaxValidator
        ) : base(systemConfig, logger, organizationContext, sageConnection, sageDataEmployee, null, employeeTaxValidator, "PRM_MASTER__EMPLOYEE_STATE")
        {
        }

        protected override EmployeeStateDataReader CreateDataReader(
            Sage300SystemConfig systemConfig, 
            ISageData<EmployeeState> sageData,
            ISageData<object> sageDataCustomFields)
        {
            // EmployeeStateDataReader takes only the config and the row source, so the
            // custom-field source is not passed on.
            return new EmployeeStateDataReader(systemConfig, sageData);
        }

        protected override ActionHandlerReturn GetResults(EmployeeState sageObject, EmployeeStateDataReader taxDataReader)
        {
            ActionHandlerReturn actionHandlerReturn = new ActionHandlerReturn
            {
                Result = new AddEmployeeStateResult
                {
                    Employee = sageObject.Employee,
                    Work_State = sageObject.Work_State
                },
            };
            // Reading the row back gives the cache the values as stored, including columns the
            // caller did not send. This is null if the lookup finds no row.
            var cachedChanges = taxDataReader.GetCachedChanges(sageObject);

            actionHandlerReturn.CacheChanges = new Dictionary<string, object>
            {
                {
                    "pr/1/data/employee_states",
                    new List<CacheChange>
                    {
                        new CacheChange
                        {
                            // Key takes the form natural/{Employee}/{Work_State}; for example,
                            // employee E100 in state CA gives natural/E100/CA. The change handler
                            // builds the same shape, so both address one cache entry.
                            Key = $"natural/{sageObject.Employee}/{sageObject.Work_State}",
                            Operation = CacheChange.Operations.insert.ToString(),
                            Data = cachedChanges
                        }
                    }
                }
            };
            return actionHandlerReturn;
        }
    }

    /// <summary>
    /// Returned to the caller to identify the new row by its two key values.
    /// </summary>
    public class AddEmployeeStateResult
    {
        public string Employee { get; set; }
        public string Work_State {get; set; }
    }
}
