/*
 * Updates one material usage record identified by KeyID from a queued action's JSON and refreshes
 * it in the cache. HandleQueuedActionAsync rejects a zero KeyId. Inside a transaction it then
 * calls DatabaseMutator.Update with every sent property except KeyID as value columns and KeyID as
 * the only condition, commits, and returns a success outcome. The response data and the upsert
 * cache entry are both built from the deserialized input rather than from a re-read row. Any
 * exception is logged and returned in the Errors.Message shape.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.MaterialUsageActionHandler
{
    public class UpdateMaterialUsageActionHandler : ActionHandlerBase
    {
        public UpdateMaterialUsageActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                JObject inputJson = JObject.Parse(actionInstance.InputJson);
                MaterialUsage materialUsageToUpdate = inputJson.ToObject<MaterialUsage>();

                // KeyId stays 0 when the JSON omits KeyID or sends 0, so both cases stop here; the
                // exception is caught below and becomes a failed outcome.
                if(materialUsageToUpdate.KeyId == 0)
                {
                    throw new InvalidOperationException("Found material usage with invalid KeyID.");
                }

                using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
                {
                    using (SqlTransaction trans = conn.BeginTransaction())
                    {
                        var conditionColumns = new List<string> { "KeyID" };
                        // Column names come from the input JSON, so only sent properties are
                        // updated, and the name test is an exact, case-sensitive match on "KeyID";
                        // for input {"KeyID":5,"Units":3} the value columns are [Units] and the
                        // condition column is KeyID.
                        await DatabaseMutator.Update(materialUsageToUpdate,
                            inputJson.Properties().Where(p => p.Name != "KeyID").Select(p => p.Name).ToList(),
                            conditionColumns,
                            inputJson.ToObject<Dictionary<string, object>>(),
                            null,
                            conn, trans);

                        // Commit happens before the outcome is built, so a throw while building it
                        // reaches the catch after the update is already stored.
                        trans.Commit();

                        return QueuedActionHandlerOutcome.Successful(data: GetDataObject(materialUsageToUpdate),
                        cacheChanges: GetCacheChanges(materialUsageToUpdate, actionInstance));
                    }
                }
            }
            catch (Exception e)
            {
                string errorText = $"An error occured in {nameof(UpdateMaterialUsageActionHandler)} while processing action instance id {actionInstance.ActionInstanceId}.";
                Logger.Error(errorText, e);

                return GetFailedQueuedActionHandlerOutcome(errorText);
            }
        }

        private static QueuedActionHandlerOutcome GetFailedQueuedActionHandlerOutcome(string errorText)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                Errors = new
                {
                    Message = errorText
                }
            });
        }

        /// <summary>
        /// The response names the key KeyId, while the create handler's response names it Id.
        /// </summary>
        private static object GetDataObject(MaterialUsage materialUsageToUpdate)
        {
            return new
            {
                KeyId = materialUsageToUpdate.KeyId,
                DataObject = materialUsageToUpdate
            };
        }

        /// <summary>
        /// The upsert key has the form keyid/{KeyId}, e.g. "keyid/5"; the content is the input
        /// object, so properties the caller did not send hold whatever the model defaults them to.
        /// </summary>
        private static Dictionary<string, object> GetCacheChanges(MaterialUsage materialUsageToUpdate, ActionInstance actionInstance)
        {
            var cacheChanges = new[]
            {
                new
                {
                    ChangeType = "upsert",
                    DataObjectKey = $"keyid/{materialUsageToUpdate.KeyId}",
                    DataObjectContent = materialUsageToUpdate
                }
            };

            // recalculate cache key
            string interfaceSystemCacheKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            // The outer key follows the shared code/version/data/URL part scheme and maps to a
            // one-element change array.
            return new Dictionary<string, object>()
            {
                {interfaceSystemCacheKey, JArray.FromObject(cacheChanges) }
            };
        }
    }
}
