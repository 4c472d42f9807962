/*
 * Adds an employee tax row to PRM_MASTER__EMPLOYEE_TAX through the shared add pipeline. Before
 * validation, the handler derives Tax_Level from Tax_ID using the injected IEmployeeTaxUtils and
 * the open ODBC connection, so any caller value for that field is replaced. After the add,
 * GetResults re-reads the row by its key. It returns that row as an insert into the employee_taxes
 * cache, together with a result echoing Employee and Tax_ID.
 */
using System.Collections.Generic;
using System.Data.Odbc;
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

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_taxes.add
{
    public class AddEmployeeTaxActionHandler
        : AddHandlerBase<EmployeeTax, EmployeeTaxDataReader, EmployeeTaxValidator>
    {
        /// <summary>
        /// Supplies the Tax_ID to Tax_Level lookup used in BeforeValidation.
        /// </summary>
        private readonly IEmployeeTaxUtils _employeeTaxUtils;

        /// <summary>
        /// Passes null as the custom-field source and fixes the target table for the base.
        /// </summary>
        public AddEmployeeTaxActionHandler(
            Sage300SystemConfig systemConfig, 
            ILogger logger, 
            IOrganizationContext organizationContext, 
            ISageConnection sageConnection,
            ISageData<EmployeeTax> sageDataEmployee,
            EmployeeTaxValidator employeeValidator,
            IEmployeeTaxUtils employeeTaxUtils
        ) : base(systemConfig, logger, organizationContext, sageConnection, sageDataEmployee, null, employeeValidator, "PRM_MASTER__EMPLOYEE_TAX")
        {
            _employeeTaxUtils = employeeTaxUtils;
        }

        protected override EmployeeTaxDataReader CreateDataReader(
            Sage300SystemConfig systemConfig, 
            ISageData<EmployeeTax> sageData, 
            ISageData<object> sageDataCustomFields)
        {
            // Only the config and the row source are needed to read tax rows back for the cache.
            return new EmployeeTaxDataReader(systemConfig, sageData);
        }

        /// <summary>
        /// Uses the connection the base supplies, so the lookup runs on the same connection as the
        /// rest of the add. Whatever Tax_Level the request carried is overwritten before the
        /// validator sees the object.
        /// </summary>
        protected override void BeforeValidation(EmployeeTax sageData, OdbcConnection connection)
        {
            // Set Tax_Level based on Tax_ID
            sageData.Tax_Level = _employeeTaxUtils.GetTaxLevel(sageData.Tax_ID, connection);
        }

        /// <summary>
        /// Re-reads the stored row for the cache; the cached Data is null if the row cannot be
        /// found by Employee and Tax_ID.
        /// </summary>
        protected override ActionHandlerReturn GetResults(EmployeeTax sageObject, EmployeeTaxDataReader dataReader)
        {
            ActionHandlerReturn result = new ActionHandlerReturn
            {
                Result = new AddEmployeeTaxResult
                {
                    Employee = sageObject.Employee,
                    Tax_ID = sageObject.Tax_ID
                }
            };

            // Get the cached changes for the added record
            JObject cachedChanges = dataReader.GetCachedChanges(sageObject);
            
            // Set up the cache changes to update the cache with the new record
            result.CacheChanges = new Dictionary<string, object>
            {
                { 
                    "pr/1/data/employee_taxes", 
                    new List<CacheChange>
                    {
                        new CacheChange
                        {
                            // Key takes the form natural/{Employee}/{Tax_ID}; for example,
                            // employee E100 with tax FED gives natural/E100/FED. The change
                            // handler builds the same key for the same row.
                            Key = $"natural/{sageObject.Employee}/{sageObject.Tax_ID}",
                            Operation = CacheChange.Operations.insert.ToString(),
                            Data = cachedChanges
                        }
                    }
                }
            };
            
            return result;
        }
    }

    /// <summary>
    /// Identifies the newly added tax row by its two key values.
    /// </summary>
    public class AddEmployeeTaxResult
    {
        public string Employee { get; set; }
        public string Tax_ID { get; set; }
    }
}
