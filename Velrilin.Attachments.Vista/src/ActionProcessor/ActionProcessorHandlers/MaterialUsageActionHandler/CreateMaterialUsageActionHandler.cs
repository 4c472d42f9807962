/*
 * Inserts a material usage record from a queued action's JSON and reports it to the cache.
 * HandleQueuedActionAsync deserializes the input and hands both the typed object and a dictionary
 * of the raw JSON properties to DatabaseMutator.Insert inside a transaction. The returned key
 * becomes the new KeyId. A nonzero key commits and produces a success outcome whose data and cache
 * change both use the in-memory object; zero or any exception produces a failed outcome built by
 * GetFailedQueuedActionHandlerOutcome.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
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
    public class CreateMaterialUsageActionHandler : ActionHandlerBase
    {
        public CreateMaterialUsageActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                JObject inputJson = JObject.Parse(actionInstance.InputJson);
                MaterialUsage materialUsageToCreate = inputJson.ToObject<MaterialUsage>();

                using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
                {
                    using (SqlTransaction trans = conn.BeginTransaction())
                    {
                        // The dictionary comes from the input JSON rather than the model, so it
                        // holds exactly the properties the caller sent; the connection and
                        // transaction are passed so the insert joins this transaction.
                        materialUsageToCreate.KeyId = await DatabaseMutator.Insert(materialUsageToCreate, inputJson.ToObject<Dictionary<string, object>>(),
                            null, conn, trans);

                        // A zero key leaves the transaction uncommitted, so disposing it rolls the
                        // insert back.
                        if (materialUsageToCreate.KeyId != 0)
                        {
                            trans.Commit();
                        }
                    }
                }

                return materialUsageToCreate.KeyId != 0 ?
                    QueuedActionHandlerOutcome.Successful(data: GetDataObject(materialUsageToCreate),
                        cacheChanges: GetCacheChanges(materialUsageToCreate, actionInstance)) :
                    GetFailedQueuedActionHandlerOutcome("Error during creation of Job Phase object in Viewpoint");
            }
            catch (Exception e)
            {
                string errorText = $"An error occured in {nameof(CreateMaterialUsageActionHandler)} while processing action instance id {actionInstance.ActionInstanceId}.";
                Logger.Error(errorText, e);

                return GetFailedQueuedActionHandlerOutcome(errorText);
            }
        }

        /// <summary>
        /// Wraps the message as Errors.Message, the error shape shared by both failure paths of
        /// this handler.
        /// </summary>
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
        /// Returns the new key alongside the whole object, which by now carries that key.
        /// </summary>
        private static object GetDataObject(MaterialUsage materialUsageToCreate)
        {
            return new
            {
                Id = materialUsageToCreate.KeyId,
                DataObject = materialUsageToCreate
            };
        }

        /// <summary>
        /// Unlike the job phase handlers, no row is read back: the cached insert change is the
        /// deserialized input plus the assigned KeyId, so the cache holds only what the input held.
        /// </summary>
        private static Dictionary<string, object> GetCacheChanges(MaterialUsage materialUsageToCreate, ActionInstance actionInstance)
        {
            var cacheChanges = new[]
            {
                new
                {
                    ChangeType = "insert",
                    DataObject = materialUsageToCreate
                }
            };

            // recalculate cache key
            string interfaceSystemCacheKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            // The outer key is interface code/version/data/URL part, e.g.
            // "vp/2/data/materialusage", mapped to a one-element change array.
            return new Dictionary<string, object>()
            {
                {interfaceSystemCacheKey, JArray.FromObject(cacheChanges) }
            };
        }
    }
}
