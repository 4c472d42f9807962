/*
 * Inserts a job master record from the action's input JSON after a validator chain, then returns
 * its identifying fields and an insert cache change. HandleQueuedActionAsync deserializes the
 * JobMaster and calls ValidateRecordAsync with a JobMasterDownloadValidator that wraps a
 * JobMasterDatabaseValidator over DatabaseMutator. A true result returns a failure without
 * touching the database. Otherwise the record is inserted inside a transaction, where
 * GetBeforeQueryExecute rewrites the Job and Contract parameters through the mutator's
 * JobFormatter. A returned KeyId of zero is reported as a failure.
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
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JobMasterActionHandler
{
    public class CreateFullJobMasterActionHandler : ActionHandlerBase
    {
        public CreateFullJobMasterActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var jobMasterToCreate = JObject.Parse(actionInstance.InputJson).ToObject<JobMaster>();

                // A true result from ValidateRecordAsync ends the action here as failed, with
                // ErrorText appended to the message.
                if (await ValidateRecordAsync(jobMasterToCreate, new JobMasterDownloadValidator(new JobMasterDatabaseValidator(DatabaseMutator))))
                    return QueuedActionHandlerOutcome.Failed(new { error = "Validation failed during creation of Job Master object in Viewpoint: " + ErrorText });

                using (var conn = DatabaseMutator.GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    // All JobMaster properties go in as a parameter dictionary, the callback from
                    // GetBeforeQueryExecute rewrites Job and Contract before the query runs, and
                    // the insert's return value becomes KeyId.
                    jobMasterToCreate.KeyId = await DatabaseMutator.Insert(jobMasterToCreate, JObject.FromObject(jobMasterToCreate).ToObject<Dictionary<string, object>>(), GetBeforeQueryExecute(jobMasterToCreate), conn, trans);
                    // Commit runs right after the insert, so the zero-KeyId check below reports
                    // failure without rolling anything back.
                    trans.Commit();
                }

                return (jobMasterToCreate.KeyId == 0) ? QueuedActionHandlerOutcome.Failed(new { error = "Error during creation of Job Master object in Viewpoint: " + ErrorText }) : QueuedActionHandlerOutcome.Successful(GetResponseData(jobMasterToCreate), GetCacheChanges(actionInstance, jobMasterToCreate));
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed outcome that names the handler and the action
                // instance id; the exception detail goes only to the log.
                var message = string.Format("An error occured in {0} while processing action instance id {1}.", nameof(CreateFullJobMasterActionHandler), actionInstance.ActionInstanceId);
                Logger.Error(message, ex);
                return QueuedActionHandlerOutcome.Failed(new { error = message });
            }
        }
        private static object GetCacheChanges(ActionInstance actionInstance, JobMaster job)
        {
            var cacheAction = new { action = @"insert", data = job };
            var cacheDataKey = string.Format("{0}/{1}/data/{2}", actionInstance.DataObjectAction.DataObject.SystemInterface.Code, actionInstance.DataObjectAction.DataObject.SystemInterface.Version, actionInstance.DataObjectAction.DataObject.UrlPart);
            var cache = new Dictionary<string, object> { { cacheDataKey, JArray.FromObject(new[] { cacheAction }) } };

            return cache;
        }
        private static object GetResponseData(JobMaster job) => new { JCCo = job.JCCo, Job = job.Job, KeyID = job.KeyId };
        /// <summary>
        /// The callback ignores its mutator argument and uses this handler's DatabaseMutator to
        /// format the raw Job and Contract values from the JobMaster. It overwrites the parameters
        /// built from the serialized properties.
        /// </summary>
        private Action<ViewpointDatabaseMutator, Dictionary<string, object>> GetBeforeQueryExecute(JobMaster job) => (mutator, parameters) =>
            {
                parameters["Job"] = DatabaseMutator.JobFormatter.GetFormattedValue(job.Job);
                parameters["Contract"] = DatabaseMutator.JobFormatter.GetFormattedValue(job.Contract);
            };

    }
}
