/*
 * Inserts a new employee into PRM_MASTER__EMPLOYEE through AddHandlerBase and adds its
 * custom-field row. Afterwards it re-reads the stored employee so the cache entry matches what was
 * written.
 */
using System.Collections.Generic;
using FluentValidation;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.Core.InterfaceSystem;
using Velrilin.SystemInterface.Sage300;
using System.Data.Odbc;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employees.add
{
    public class AddEmployeeActionHandler : AddHandlerBase<EmployeeDto, EmployeeDataReader, EmployeeValidator>
    {
        public AddEmployeeActionHandler(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, ISageConnection sageConnection,
            ISageData<EmployeeDto> sageDataEmployee, ISageData<object> sageDataEmployeeCustomFields,
            EmployeeValidator employeeValidator) : base(systemConfig, logger, organizationContext,sageConnection, sageDataEmployee,
                sageDataEmployeeCustomFields, employeeValidator, "PRM_MASTER__EMPLOYEE")
        {

        }

        /// <summary>
        /// The employee id is put into the custom-field values first, so the inserted
        /// PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS row is keyed to the new employee; the write uses the
        /// connection the base class passes in.
        /// </summary>
        protected override void InsertCustomFields(EmployeeDto sageObject, ISageData<EmployeeDto> sageData, OdbcConnection connection)
        {
            sageObject.CustomFields.Add(nameof(sageObject.Employee), sageObject.Employee);
            sageData.InsertCustomFields("PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS", sageObject.CustomFields, connection);
        }

        /// <summary>
        /// Reports the new id and builds one upsert under pr/1/data/employees keyed
        /// employee/&lt;id&gt;, for example employee/E100. Its data is the freshly read joined
        /// object, which is null if the read finds no row.
        /// </summary>
        protected override ActionHandlerReturn GetResults(EmployeeDto sageObject, EmployeeDataReader dataReader)
        {
            var result = new ActionHandlerReturn()
            {
                Result = new AddEmployeeResult()
                {
                    Employee = sageObject.Employee
                },
            };

            var changes = dataReader.GetCachedChanges(sageObject.Employee);

            result.CacheChanges = new Dictionary<string, object>()
            {
                {
                    "pr/1/data/employees",
                    new List<CacheChange>()
                    {
                        new CacheChange
                        {
                            Key = "employee/" + sageObject.Employee,
                            Operation = CacheChange.Operations.upsert.ToString(),
                            Data = changes
                        }
                    }
                }
            };

            return result;
        }
    }

    /// <summary>
    /// Result payload of an add, carrying only the new employee id.
    /// </summary>
    public class AddEmployeeResult
    {
        public string Employee { get; set; }
    }
}
