/*
 * Changes only the JobStatus of a job master row identified by the KeyID in the action's input
 * JSON. HandleQueuedActionAsync rejects a payload with no KeyId, loads the row with
 * GetJobMasterToUpdate inside a transaction and sets JobStatus on the loaded record. It then
 * passes the record to UpdateJobMasterRecord, which runs a single-column UPDATE keyed by KeyID and
 * commits. The response and cache upsert are built from the loaded record, so every other field
 * reflects the database row rather than the payload. Any exception, including the missing-KeyId
 * ValidationException, becomes a failed outcome.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JobMasterActionHandler
{
    public class UpdateStatusJobMasterActionHandler : ActionHandlerBase
    {
        public UpdateStatusJobMasterActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                JObject inputJobMasterPayload = JObject.Parse(actionInstance.InputJson);
                // The payload is parsed twice: the typed JobMaster gives KeyId and JobStatus for
                // the record, while the raw JObject supplies the JobStatus text written to the
                // database.
                var inputJobMaster = JObject.Parse(actionInstance.InputJson).ToObject<JobMaster>();

                // This throw is inside the try, so it comes back as a failed outcome with the
                // message in its error text rather than reaching the caller.
                if (inputJobMaster.KeyId == null)
                    throw new ValidationException("JobMaster cannot be updated due to the lack of required field : KeyID.");

                using (var conn = DatabaseMutator.GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    var jobMasterDbRecord = await GetJobMasterToUpdate(inputJobMaster.KeyId == null ? default(long?) : (long)inputJobMaster.KeyId, conn, trans);

                    // Setting JobStatus through reflection updates the in-memory record, so the
                    // response and cache data show the new status.
                    PropertyInfo propertyInfo = jobMasterDbRecord.GetType().GetProperty("JobStatus");
                    if (propertyInfo != null)
                    {
                        propertyInfo.SetValue(jobMasterDbRecord, inputJobMaster.JobStatus, null);
                    }
                    // The commit happens inside UpdateJobMasterRecord, so any code added after
                    // this call runs after the transaction is already committed.
                    await UpdateJobMasterRecord(inputJobMasterPayload, jobMasterDbRecord, conn, trans);

                    return QueuedActionHandlerOutcome.Successful(GetResponseData(jobMasterDbRecord), GetCacheChanges(actionInstance, jobMasterDbRecord));
                }
            }
            catch (Exception ex)
            {
                var message = string.Format("An error occured in {0} while processing action instance id {1}. Exception : {2}", nameof(UpdateStatusJobMasterActionHandler), actionInstance.ActionInstanceId, ex.Message);
                Logger.Error(message, ex);
                return QueuedActionHandlerOutcome.Failed(new { error = message });
            }
        }

        private async Task UpdateJobMasterRecord(JObject inputJobMasterPayload, JobMaster jobMasterDbRecord, SqlConnection conn, SqlTransaction trans)
        {
            List<string> referenceColumns = new List<string>() { "KeyID" };
            List<string> updateColumns = new List<string>() { "JobStatus" };
            // JobStatus is written as the string form of the raw payload token. A missing
            // JobStatus key makes the indexer return null and ToString throw, which ends as a
            // failed outcome before any update.
            var parameters = new Dictionary<string, object> { { "JobStatus", inputJobMasterPayload["JobStatus"].ToString() }, { "KeyID", jobMasterDbRecord.KeyId } };

            await DatabaseMutator.Update(jobMasterDbRecord, updateColumns, referenceColumns, parameters, null, conn, trans);
            // Committing here makes this method responsible for ending the transaction; the
            // caller's using block then only disposes it.
            trans.Commit();
        }

        private async Task<JobMaster> GetJobMasterToUpdate(long? keyId, SqlConnection conn, SqlTransaction trans)
        {
            var jobMaster = await DatabaseMutator.Select<JobMaster>("bJCJM", new Dictionary<string, object> { { "KeyID", keyId } }, conn, trans);
            // Single requires exactly one row for the KeyID; zero or several rows throw and become
            // a failed outcome.
            return jobMaster.Single();
        }

        private static object GetCacheChanges(ActionInstance actionInstance, JobMaster job)
        {
            // The upsert key, for example "keyid/42" for KeyId 42, points the cache at the one
            // record being changed.
            var cacheAction = new { action = @"upsert", key = $"{@"keyid"}/{job.KeyId}", data = job };
            var cacheDataKey = string.Format("{0}/{1}/data/{2}", actionInstance.DataObjectAction.DataObject.SystemInterface.Code, actionInstance.DataObjectAction.DataObject.SystemInterface.Version, actionInstance.DataObjectAction.DataObject.UrlPart);
            var cache = new Dictionary<string, object> { { cacheDataKey, JArray.FromObject(new[] { cacheAction }) } };

            return JObject.FromObject(cache);
        }
        private static object GetResponseData(JobMaster job) => new { JCCo = job.JCCo, Job = job.Job, KeyID = job.KeyId };
    }
}
