/*
 * Base class for employee action handlers; it loads the "PREmpl" form with PRCo as the company
 * field and builds cache updates for one employee. Subclasses must implement
 * HandleQueuedActionAsync. Each public GetCacheChanges overload looks up the employee through an
 * EmployeesDataReader, either by KeyID or by company and employee number, and logs a warning when
 * nothing is found. It then passes the result to a private overload that wraps it as a single
 * upsert under "pr/2/data/employees", keyed "keyid/{KeyID}".
 */
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessorUtil;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.JsonUtilities;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.employees
{
    public abstract class PrEmployeeActionHandlerBase : ActionHandlerBase
    {
        protected PrEmployeeActionHandlerBase(
            QueuedActionHandlerServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig            systemConfig,
            ILogger                          logger,
            IOrganizationContext             organizationContext) : base(systemConfig, logger, organizationContext)
        { }

        /// <summary>
        /// Declared abstract again so that every concrete employee handler must supply its own
        /// processing.
        /// </summary>
        public abstract override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken);

        protected Form GetPrEmployeeForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>(
                "PREmpl",
                transaction,
                companyFieldOverride: "PRCo"
            );
        }

        protected Dictionary<string, List<CacheChange>> GetCacheChanges(long keyId)
        {
            var empLoader = new EmployeesDataReader(SystemConfig, Logger, new CacheWriterObjectConfig());

            var employee = empLoader.GetEmployee(keyId);

            // Processing continues after the warning, and the null result is passed on unchanged.
            if (employee == null)
            {
                Logger.Warn($"Could not find employee record for KeyId: {keyId}", null);
            }

            return GetCacheChanges(employee);
        }

        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int prCo, int employee)
        {
            var empLoader = new EmployeesDataReader(SystemConfig, Logger, new CacheWriterObjectConfig());

            var employeeObj = empLoader.GetEmployee(prCo, employee);

            if (employeeObj == null)
            {
                Logger.Warn($"Could not find employee record for PRCo: {prCo}, Employee: {employee}", null);
            }

            return GetCacheChanges(employeeObj);
        }

        /// <summary>
        /// The result holds a single entry keyed by the cache path, containing one upsert change
        /// whose key is built from the object's KeyID read as a long; for example, KeyID 42 gives
        /// "keyid/42".
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetCacheChanges(JObject employeeObj)
        {
            var newCacheChanges = new Dictionary<string, List<CacheChange>>
            {
                { "pr/2/data/employees", new List<CacheChange>()
                    {
                        new CacheChange
                        {
                            Data = employeeObj,
                            Key = $"keyid/{employeeObj["KeyID"].Value<long>()}",
                            Operation = "upsert"
                        }
                    }
                }
            };

            return newCacheChanges;
        }
    }
}
