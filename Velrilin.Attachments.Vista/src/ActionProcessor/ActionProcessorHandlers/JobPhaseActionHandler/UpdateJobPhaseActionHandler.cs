/*
 * Updates an existing job phase row from a queued action whose JSON holds a Key object and an
 * Update object, then refreshes that row in the cache. HandleQueuedActionAsync requires an integer
 * KeyID in Key and turns both objects into column-to-value dictionaries. GetBeforeQueryExecute
 * reformats Contract, Phase and Item when they are present in Update. A generated update on bJCJP
 * then runs with the Update entries as values and the Key entries as conditions. GetCacheChanges
 * reads the row back by KeyID and wraps it as an upsert, and any exception, including a missing or
 * non-integer KeyID, is logged and returned as a failed outcome.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using JobPhaseCacheModel = Velrilin.Attachments.Vista.CacheWriter.Models.JC.JobPhase;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JobPhaseActionHandler
{
    public class UpdateJobPhaseActionHandler : ActionHandlerBase
    {
        public UpdateJobPhaseActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                JObject inputJson = JObject.Parse(actionInstance.InputJson);
                // The casts expect both properties to be JSON objects; a missing Key makes
                // keyObject null, so the KeyID lookup below throws and lands in the catch.
                JObject keyObject = (JObject)inputJson["Key"];
                JObject updateObject = (JObject)inputJson["Update"];

                int keyId;
                // ToString on the token gives the same text for a number or a numeric string, so
                // 42 and "42" both parse to 42, while text such as "abc" fails and throws.
                if (!int.TryParse(keyObject["KeyID"].ToString(), out keyId))
                {
                    throw new Exception("KeyID is must to update job phase. Please provide KeyID");
                }

                using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
                {
                    // Every property of Key, not only KeyID, is passed below as a condition
                    // column.
                    var keyParameters = keyObject.ToObject<Dictionary<string, object>>();

                    var updateParameters = updateObject.ToObject<Dictionary<string, object>>();
                    // The raw Contract, Phase and Item strings are captured before the hook runs,
                    // because the hook overwrites those dictionary entries; a column absent from
                    // Update yields null here and stays out of the update entirely.
                    GetBeforeQueryExecute((updateParameters.ContainsKey("Contract") ? updateParameters["Contract"] : null)?.ToString(),
                        (updateParameters.ContainsKey("Phase") ? updateParameters["Phase"] : null)?.ToString(),
                        (updateParameters.ContainsKey("Item") ? updateParameters["Item"] : null)?.ToString())
                        ?.Invoke(DatabaseMutator, updateParameters);

                    // Column lists are taken after the hook so they match the final dictionaries,
                    // and the key and update pairs are concatenated into one parameter sequence.
                    await conn.ExecuteAsync(DatabaseMutator.GetUpdateSqlQuery("bJCJP", updateParameters.Keys.ToList(), keyParameters.Keys.ToList()), 
                        keyParameters.Concat(updateParameters));

                    // The cache read happens after the update has run, so it sees the new values.
                    return QueuedActionHandlerOutcome.Successful(new
                    {
                        Content = "Successfully updated JobPhase"   
                    },
                    GetCacheChanges(actionInstance, keyId));
                }
            }
            catch (Exception e)
            {
                string errorText = $"An error occured in {nameof(UpdateJobPhaseActionHandler)} while processing action instance id {actionInstance.ActionInstanceId}.";
                Logger.Error(errorText, e);

                return QueuedActionHandlerOutcome.Failed(new
                {
                    Error = errorText
                });
            }
        }

        /// <summary>
        /// Returns a hook that rewrites only keys already present, so formatting never adds a
        /// column to the update; the values come from the strings captured by the caller rather
        /// than from the dictionary it is given, and Item also uses the job formatter.
        /// </summary>
        private Action<ViewpointDatabaseMutator, Dictionary<string, object>> GetBeforeQueryExecute(string contract, string phase, string item)
        {
            return (mutator, parameters) =>
            {
                // Contract, Phase, Item columns are formatted
                if (parameters.ContainsKey("Contract"))
                    parameters["Contract"] = DatabaseMutator.JobFormatter.GetFormattedValue(contract);
                if (parameters.ContainsKey("Phase"))
                    parameters["Phase"] = DatabaseMutator.JobFormatter.GetFormattedValue(phase);
                if (parameters.ContainsKey("Item"))
                    parameters["Item"] = DatabaseMutator.JobFormatter.GetFormattedValue(item);
            };
        }
        
        /// <summary>
        /// Reads the updated row by KeyID into the cache model; Single throws when no row or
        /// several rows come back, and the caller's catch turns that into a failure.
        /// </summary>
        private object GetCacheChanges(ActionInstance actionInstance, int? keyId)
        {
            JobPhaseCacheModel jobPhaseToCache;

            using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
            {
                jobPhaseToCache = conn.Query<JobPhaseCacheModel>(JobPhaseDataReader.GetSqlString(keyId),
                    new { Id = keyId }).Single();
            }

            var cacheChanges = new[]
            {
                new
                {
                    // The interpolation joins the literals key and id, so keyId 42 gives the
                    // object key "key_id/42"; the upsert entry carries it with the re-read row.
                    ChangeType = "upsert",
                    DataObjectKey = $"{"key"}_{"id"}/{keyId}",
                    DataObjectContent = jobPhaseToCache
                }
            };

            // recalculate cache key
            string interfaceSystemCacheKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            // The outer key uses the same code/version/data/URL part scheme as the create handler
            // and maps to a one-element change array.
            Dictionary<string, object> out_cacheChanges = new Dictionary<string, object>();
            out_cacheChanges.Add(interfaceSystemCacheKey, JArray.FromObject(cacheChanges));
            return out_cacheChanges;
        }
    }
}
