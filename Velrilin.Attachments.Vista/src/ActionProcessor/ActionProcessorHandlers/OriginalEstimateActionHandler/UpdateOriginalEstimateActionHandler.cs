/*
 * Updates one original estimate row in bJCCH from a queued action's JSON and refreshes it in the
 * cache. Inside a transaction, HandleQueuedActionAsync first loads the existing row, either by
 * KeyID when the input has one or by the five natural-key columns after formatting Job and Phase.
 * It then copies each sent property onto the loaded row by reflection. DatabaseMutator.Update runs
 * with the sent non-key properties as value columns and JCCo, Job, PhaseGroup, Phase and CostType
 * as conditions, the transaction commits, and the natural key plus KeyId is returned.
 * GetCacheChanges re-reads the row by KeyId on a new connection and wraps it as an upsert; any
 * exception becomes a failed outcome in the Errors.Message shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using System.Data;
using System.Reflection;
using System.Data.SqlClient;
using OriginalEstimateCacheModel = Velrilin.Attachments.Vista.CacheWriter.Models.JC.OriginalEstimate;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.OriginalEstimateActionHandler
{
    public class UpdateOriginalEstimateActionHandler : ActionHandlerBase
    {
        public UpdateOriginalEstimateActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                JObject jObject = JObject.Parse(actionInstance.InputJson);
                // The typed copy is taken before any formatting, so it holds the values exactly as
                // sent; it is the source for the reflection copy below.
                var originalEstimateObject = jObject.ToObject<OriginalEstimate>();
                using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
                {
                    using (SqlTransaction trans = conn.BeginTransaction())
                    {
                        OriginalEstimate originalEstimateToUpdate;
                        // Only a missing KeyID property takes the else branch; a present KeyID
                        // selects by that key alone.
                        if(jObject["KeyID"] != null)
                        {
                            var originalEstimates = await DatabaseMutator.Select<OriginalEstimate>("bJCCH", new Dictionary<string, object>()
                            {
                                {"KeyID", Convert.ToInt32(jObject["KeyID"])}
                            }, conn, trans);

                            // Single throws when no row or more than one row matches, and the
                            // catch turns that into a failed outcome; the same holds for the
                            // natural-key lookup.
                            originalEstimateToUpdate = originalEstimates.Single();
                        }
                        else
                        {
                            // Job and Phase are text fields and needs formatting
                            jObject["Job"] = DatabaseMutator.JobFormatter.GetFormattedValue(originalEstimateObject.Job);
                            // Writing the formatted values back into jObject matters beyond the
                            // select: the same jObject later becomes the update's parameter
                            // dictionary, so the condition values match the stored text. Job uses
                            // the job formatter and Phase the phase formatter.
                            jObject["Phase"] = DatabaseMutator.PhaseFormatter.GetFormattedValue(originalEstimateObject.Phase);

                            // A missing JCCo, PhaseGroup or CostType property yields a null token,
                            // which Convert.ToInt32 turns into 0, so the lookup then searches with
                            // 0 for that column.
                            var originalEstimates = await DatabaseMutator.Select<OriginalEstimate>("bJCCH", new Dictionary<string, object>()
                            {
                                {"JCCo", Convert.ToInt32(jObject["JCCo"])},
                                {"Job", jObject["Job"].ToString() },
                                {"PhaseGroup", Convert.ToInt32(jObject["PhaseGroup"]) },
                                {"Phase", jObject["Phase"].ToString() },
                                {"CostType", Convert.ToInt32(jObject["CostType"]) }
                            }, conn, trans);

                            originalEstimateToUpdate = originalEstimates.Single();
                        }

                        // Each top-level JSON property name is looked up as a public property on
                        // the loaded row; GetProperty is case-sensitive by default, so a name
                        // differing in case or lacking a matching property is skipped without
                        // error. Matching values are read from the typed input by GetPropValue,
                        // and unsent properties keep their loaded database values.
                        foreach (var item in jObject)
                        {
                            PropertyInfo propertyInfo = originalEstimateToUpdate.GetType().GetProperty(item.Key);
                            if (propertyInfo != null)
                            {
                                propertyInfo.SetValue(originalEstimateToUpdate, GetPropValue(originalEstimateObject, item.Key), null);
                            }
                        }

                        // These five columns locate the row in the update whichever branch loaded
                        // it, and they and KeyID are kept out of the value columns; for input
                        // {"KeyID":7,"EstUnits":10} the value columns are [EstUnits].
                        var conditionColumns = new List<string> { "JCCo", "Job", "PhaseGroup", "Phase", "CostType" };
                        await DatabaseMutator.Update(originalEstimateToUpdate,
                            jObject.Properties().Where(p => p.Name != "KeyID" && !conditionColumns.Contains(p.Name)).Select(p => p.Name).ToList(),
                            conditionColumns,
                            jObject.ToObject<Dictionary<string, object>>(),
                            null,
                            conn, trans);

                       
                        // Commit precedes building the outcome, so the separate connection in
                        // GetCacheChanges sees the committed values.
                        trans.Commit();

                        return QueuedActionHandlerOutcome.Successful(
                            GetResponseData(originalEstimateToUpdate),
                            GetCacheChanges(actionInstance, originalEstimateToUpdate));
                    }
                }
            }
            catch (Exception e)
            {
                string errorText = $"An error occured in {nameof(UpdateOriginalEstimateActionHandler)} while processing action instance id {actionInstance.ActionInstanceId}.";
                Logger.Error(errorText, e);

                return QueuedActionHandlerOutcome.Failed(new
                {
                    Errors = new
                    {
                        Message = errorText
                    }
                });
            }
        }

        /// <summary>
        /// Reads the committed row by KeyId through the cache reader's SQL so the cache receives
        /// the cache model shape; Single throws on zero or several rows.
        /// </summary>
        private object GetCacheChanges(ActionInstance actionInstance, OriginalEstimate originalEstimate)
        {
            OriginalEstimateCacheModel originalEstimateToCache;

            using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
            {
                originalEstimateToCache = conn.Query<OriginalEstimateCacheModel>(OriginalEstimateDataReader.GetSqlString(originalEstimate.KeyId), new { Id = originalEstimate.KeyId }).Single();
            }

            var cacheChanges = new[]
            {
                new
                {
                    // The object key is keyid/{KeyId}, e.g. "keyid/7", and the outer dictionary
                    // key follows the code/version/data/URL part scheme.
                    ChangeType = "upsert",
                    DataObjectKey = $"keyid/{originalEstimate.KeyId}",
                    DataObjectContent = originalEstimateToCache
                }
            };

            // recalculate cache key
            string interfaceSystemCacheKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            Dictionary<string, object> out_cacheChanges = new Dictionary<string, object>();
            out_cacheChanges.Add(interfaceSystemCacheKey, JArray.FromObject(cacheChanges));
            return out_cacheChanges;
        }

        /// <summary>
        /// Returns the natural key and KeyId taken from the row loaded before the update, after the
        /// reflection copy has been applied.
        /// </summary>
        private static object GetResponseData(OriginalEstimate originalEstimate)
        {
            return new
            {
                JCCo = originalEstimate.JcCo,
                Job = originalEstimate.Job,
                PhaseGroup = originalEstimate.PhaseGroup,
                Phase = originalEstimate.Phase,
                CostType = originalEstimate.CostType,
                KeyId = originalEstimate.KeyId
            };
        }
    }
}
