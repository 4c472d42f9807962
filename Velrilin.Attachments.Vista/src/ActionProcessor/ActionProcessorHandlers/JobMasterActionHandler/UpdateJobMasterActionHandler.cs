/*
 * Updates an existing job master row with the fields present in the action's input JSON.
 * HandleQueuedActionAsync finds the row by KeyId when the payload has one, and otherwise by JCCo
 * plus the formatted Job. It copies each payload key that matches a JobMaster property onto the
 * found record and issues one UPDATE whose SET list is the sent keys other than KeyID, JCCo and
 * Job. Select, update and commit share one transaction. The result returns JCCo, Job and KeyID,
 * and the cache change upserts the updated record under a keyid-based key.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JobMasterActionHandler
{
    public class UpdateJobMasterActionHandler : ActionHandlerBase
    {
        public UpdateJobMasterActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // The payload is parsed twice: jObject keeps exactly the keys that were sent,
                // which later decide the SET columns, while jobsObject supplies typed values, with
                // ToObject matching names like "KeyID" to KeyId regardless of case.
                JObject jObject = JObject.Parse(actionInstance.InputJson);
                var jobsObject = JObject.Parse(actionInstance.InputJson).ToObject<JobMaster>();

                using (var conn = DatabaseMutator.GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    JobMaster jobMasterToUpdate;
                    if (jobsObject.KeyId != null)
                    {
                        var jobMaster = await DatabaseMutator.Select<JobMaster>("bJCJM", new Dictionary<string, object> { { "KeyID", jobsObject.KeyId } }, conn, trans);
                        // Single throws unless exactly one row matches, so a missing or duplicate
                        // match ends in the catch block as a failed outcome.
                        jobMasterToUpdate = jobMaster.Single();
                    }
                    else
                    {
                        // The Job value in jObject is replaced with its formatted form before the
                        // lookup, and that formatted value also flows into the update parameters
                        // later. A payload without Job makes jObject["Job"] null, so ToString
                        // throws and the catch block returns a failed outcome.
                        jObject["Job"] = DatabaseMutator.JobFormatter.GetFormattedValue(jObject["Job"].ToString());
                        var jobMaster = await DatabaseMutator.Select<JobMaster>("bJCJM", new Dictionary<string, object> { { "JCCo", jobsObject.JCCo }, { "Job", jObject["Job"].ToString() } }, conn, trans);
                        jobMasterToUpdate = jobMaster.Single();
                    }

                    // The WHERE values come from the located row rather than the payload, so a
                    // KeyId lookup still targets the stored JCCo and Job even when the payload
                    // omits them.
                    var conditionValues = new Dictionary<string, object> { { "JCCo", jobMasterToUpdate.JCCo }, { "Job", jobMasterToUpdate.Job } };

                    // GetProperty is called without binding flags, so name matching is
                    // case-sensitive and payload keys that differ in case from a JobMaster
                    // property, such as "KeyID" against KeyId, are skipped.
                    foreach (KeyValuePair<string, JToken> item in jObject)
                    {
                        PropertyInfo propertyInfo = jobMasterToUpdate.GetType().GetProperty(item.Key);
                        if (propertyInfo != null)
                        {
                            // The value is read from the typed jobsObject through GetPropValue
                            // rather than from the raw token, so the record gets the deserialized
                            // type.
                            propertyInfo.SetValue(jobMasterToUpdate, ActionHandlerBase.GetPropValue(jobsObject, item.Key), null);
                        }
                    }

                    List<string> conditionColumns = new List<string>() { "JCCo", "Job" };
                    // KeyID, JCCo and Job are never SET columns; every other sent key is. JCCo and
                    // Job act as the WHERE columns, with their values taken from the row that was
                    // found; the other parameter values come from the payload.
                    var updateParameters = jObject.ToObject<Dictionary<string, object>>();
                    foreach (var condition in conditionValues)
                    {
                        // Overwriting here means payload JCCo and Job values never reach the WHERE
                        // clause; the located row's values always do.
                        updateParameters[condition.Key] = condition.Value;
                    }
                    // For example, a payload with KeyID, Job and Description yields SET
                    // Description only, with JCCo and Job as the condition columns.
                    await DatabaseMutator.Update(jobMasterToUpdate, jObject.Properties().Where(p => p.Name != "KeyID" && !conditionColumns.Contains(p.Name)).Select(p => p.Name).ToList(), conditionColumns, updateParameters, null, conn, trans);
                    trans.Commit();
                    // The response and cache data use the in-memory record after property copying,
                    // not a re-read of the row.
                    return QueuedActionHandlerOutcome.Successful(GetResponseData(jobMasterToUpdate), GetCacheChanges(actionInstance, jobMasterToUpdate));

                }
            }
            catch (Exception ex)
            {
                var message = string.Format("An error occured in {0} while processing action instance id {1}. Exception : {2}", nameof(UpdateJobMasterActionHandler), actionInstance.ActionInstanceId, ex.Message);
                Logger.Error(message, ex);
                return QueuedActionHandlerOutcome.Failed(new { error = message });
            }
        }
        private static object GetCacheChanges(ActionInstance actionInstance, JobMaster job)
        {
            // The upsert carries an explicit key, for example "keyid/42" for KeyId 42, so the
            // cache entry for that record is replaced, and the whole dictionary is returned as a
            // JObject.
            var cacheAction = new { action = @"upsert", key = $"{@"keyid"}/{job.KeyId}", data = job };
            var cacheDataKey = string.Format("{0}/{1}/data/{2}", actionInstance.DataObjectAction.DataObject.SystemInterface.Code, actionInstance.DataObjectAction.DataObject.SystemInterface.Version, actionInstance.DataObjectAction.DataObject.UrlPart);
            var cache = new Dictionary<string, object> { { cacheDataKey, JArray.FromObject(new[] { cacheAction }) } };

            return JObject.FromObject(cache);
        }
        private static object GetResponseData(JobMaster job) => new { JCCo = job.JCCo, Job = job.Job, KeyID = job.KeyId };
    }
}
