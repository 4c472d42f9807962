/*
 * Changes an existing employee through ChangeHandlerBase. GetObjectWithChanges loads the
 * employee's current joined record and merges the request over it and over its __custom_fields. It
 * returns the merged object, the changed fields and a flag for custom-field changes.
 * GetUpdateParameters restricts the master update to changed, non-blacklisted columns,
 * ChangeCustomFields updates or inserts the custom-field row, and GetResults re-reads the employee
 * into a cache upsert.
 */
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator;
using Velrilin.Core.InterfaceSystem;
using Dapper;
using Velrilin.SystemInterface.Sage300;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employees.change
{
    public class ChangeEmployeeActionHandler : ChangeHandlerBase<EmployeeDto, EmployeeDataReader, EmployeeValidator>
    {
        /// <summary>
        /// Columns never written by the master update, even when the request names them; unlike in
        /// the deduction handler, they are not nulled in the merged object.
        /// </summary>
        private readonly HashSet<string> _blackList = new HashSet<string>()
        {
            "Operator_Stamp",
            "Date_Stamp",
            "Time_Stamp",
            "Row_ID",
            "Row_Version",
            "Last_Check_Number",
            "Last_Check_Date",
            "Last_Check_Amount",
            "Termination_Reason",
            "Employee_Notes",
        };

        public ChangeEmployeeActionHandler(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, ISageConnection sageConnection,
            ISageData<EmployeeDto> sageDataEmployee, ISageData<object> sageDataEmployeeCustomFields,
            EmployeeValidator employeeValidator) : base(systemConfig, logger, organizationContext, sageConnection, sageDataEmployee, 
            sageDataEmployeeCustomFields, employeeValidator,"PRM_MASTER__EMPLOYEE")
        {

        }

        /// <summary>
        /// Failure returned when the employee is not found, with a Not Found code and an error
        /// pointing at the Employee field.
        /// </summary>
        protected override QueuedActionHandlerOutcome EntityNotFoundResponse()
        {
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                {
                    Code = "Not Found",
                    Errors = new List<ActionError>()
                    {
                        new ActionError()
                        {
                            Source = { nameof(EmployeeDto.Employee)},
                            Text = $"The specified {nameof(EmployeeDto.Employee)} does not exist."
                        }
                    }
                }
            );
        }

        protected override void ApplyDefaultValues(EmployeeDto sageData)
        {
            // A null file-links value becomes an empty string before the write; other fields are
            // left as they are.
            if (sageData.Employee_File_Links == null)
            {
                sageData.Employee_File_Links = "";
            }
        }

        /// <summary>
        /// Adds the employee id to the custom-field values, then updates the existing custom-field
        /// row, or inserts one when the employee has none yet, all on the caller's connection.
        /// </summary>
        protected override void ChangeCustomFields(EmployeeDto sageObject, ISageData<EmployeeDto> sageData, OdbcConnection connection)
        {
            sageObject.CustomFields.Add(nameof(sageObject.Employee), sageObject.Employee);
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS",
                WhereClause = $"{nameof(EmployeeDto.Employee)} = '{sageObject.Employee?.Replace("'", "''")}'",
            };

            if (sageData.CheckIfExists(readParameters, connection))
            {
                sageData.UpdateCustomFields("PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS", sageObject.CustomFields, connection);
            }
            else
            {
                sageData.InsertCustomFields("PRM_MASTER__EMPLOYEE_CUSTOM_FIELDS", sageObject.CustomFields, connection);
            }
        }

        /// <summary>
        /// Reports success and re-reads the employee, so the upsert under employee/&lt;id&gt; holds
        /// the stored values, including custom fields.
        /// </summary>
        protected override ActionHandlerReturn GetResults(EmployeeDto sageObject, EmployeeDataReader dataReader)
        {
            var result = new ActionHandlerReturn()
            {
                Result = new PrChangeResult()
                {
                    Success = true,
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

        /// <summary>
        /// Only columns the request named that are not blacklisted are written; for example, a
        /// request naming Last_Check_Date and one ordinary column writes only that ordinary column.
        /// </summary>
        protected override SageDataUpdateParameters<EmployeeDto> GetUpdateParameters(string tableName, EmployeeDto sageObject,
            HashSet<string> fieldsToUpdate)
        {
            return new SageDataUpdateParameters<EmployeeDto>()
            {
                TableName = tableName,
                Input = sageObject,
                ColumnFilterExpression = c =>
                    !_blackList.Contains(c.DefaultName) && fieldsToUpdate.Contains(c.DefaultName)
            };
        }

        protected override (EmployeeDto, HashSet<string>, bool)
            GetObjectWithChanges(ActionInstance actionInstance)
        {
            var input = JObject.Parse(actionInstance.InputJson);
            // A missing "__key" or a missing or empty Employee is treated as not found.
            var key = input["__key"]?[nameof(EmployeeDto.Employee)]
                ?.ToString() ?? "";
            if (string.IsNullOrEmpty(key))
            {
                return (null, null, false);
            }
            // The record fetched here is the joined employee object, so changes also holds
            // __custom_fields when the reader attached it.
            var changes = _dataReader.GetCachedChanges(key);
            if (changes == null)
            {
                return (null, null, false);
            }

            // Merge's result is the field set that is returned and later handed to
            // GetUpdateParameters.
            var fieldsChanged = Merge(input, changes);

            var customFieldChanges = input["__custom_fields"] as JObject;
            var changesCustomFields = changes["__custom_fields"] as JObject;

            var customFieldsChanged = false;
            // Custom fields are merged only when both the request and the fetched record have a
            // __custom_fields object; otherwise the flag stays false.
            if (customFieldChanges != null && changesCustomFields != null)
            {
                var updatedCustomFields = Merge(customFieldChanges, changesCustomFields);
                // Any returned field name counts as a custom-field change; an empty result leaves
                // the flag false.
                customFieldsChanged = updatedCustomFields.Count > 0;
            }

            // The merged object is converted back to EmployeeDto for the write.
            return (changes.ToObject<EmployeeDto>(), fieldsChanged, customFieldsChanged);
        }
    }
}
