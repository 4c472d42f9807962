/*
 * Provides a shared base for employee action handlers that holds a payroll action-handler client
 * and an employee data reader, and builds the cache change set for one employee. After acting on
 * an employee, a subclass calls GetCacheChanges. It reads that employee's current data through the
 * reader and wraps it as one upsert entry under the employees data key.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees
{
    using ConfigModels;
    using Dapper;
    using GnetLogger;
    using PriviNia.Core.ApiClient;
    using PriviNia.Core.ApiSystemModels;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Dynamic;

    public abstract class BaseEmployeeActionHandler : SpectrumActionHandlerBase
    {
        protected readonly IPrActionHandlerClient _actionHandlerClient;
        protected readonly IEmployeeDataReader _employeeDataReader;

        protected BaseEmployeeActionHandler(
            ILogger logger,
            SpectrumSystemConfig spectrumSystemConfig,
            IPrActionHandlerClient actionHandlerClient,
            IEmployeeDataReader employeeDataReader,
            Spectrum.Api.IApiClientResolver apiClientResolver,
            ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _actionHandlerClient = actionHandlerClient;
            _employeeDataReader = employeeDataReader;
        }

        /// <summary>
        /// Returns a dictionary with exactly one key, "pr/1/data/employees". Its value is a
        /// one-element JSON array holding an object with action "upsert" and data set to whatever
        /// the reader returned for this company and employee.
        /// </summary>
        protected Dictionary<string, object> GetCacheChanges(string companyCode, string employeeCode)
        {
            // The reader is queried at call time, so the change set reflects the employee's stored
            // state at that moment.
            var empJson = _employeeDataReader.GetSingleEmployee(companyCode, employeeCode);

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("pr/1/data/employees", JArray.FromObject(
                new[]
                {
                    new
                    {
                        action = "upsert",
                        data = empJson
                    }
                }));

            return dict;
        }
    }
}
