/*
 * Inserts one job phase row from a queued action's JSON and reports the new row to the cache.
 * HandleQueuedActionAsync deserializes the input into a column-to-value dictionary and lets
 * GetBeforeQueryExecute rewrite Contract and Phase through the job formatter. It then runs a
 * generated insert on table bJCJP inside a transaction, and the scalar result becomes KeyId. A
 * KeyId of zero leaves the transaction uncommitted and yields a failed outcome; a nonzero one
 * commits, after which GetCacheChanges reads the stored row back on a separate connection and
 * wraps it as an insert change. Any exception is logged and turned into a failed outcome.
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
    public class CreateJobPhaseActionHandler : ActionHandlerBase
    {
        public CreateJobPhaseActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                JObject inputJson = JObject.Parse(actionInstance.InputJson);
                JobPhase jobPhaseToCreate = inputJson.ToObject<JobPhase>();

                using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
                {
                    using (SqlTransaction trans = conn.BeginTransaction())
                    {
                        // Round-tripping through JObject makes one entry per serialized property
                        // of JobPhase, so the insert column list follows the model's JSON property
                        // names; the formatting hook below then overwrites two of these entries in
                        // place.
                        var parameters = JObject.FromObject(jobPhaseToCreate).ToObject<Dictionary<string, object>>();
                        // The hook must run before the SQL is built from parameters.Keys and
                        // before execution, so the formatted Contract and Phase values are the
                        // ones written. The lambda ignores its mutator argument and uses the
                        // handler's own DatabaseMutator.
                        GetBeforeQueryExecute(jobPhaseToCreate)?.Invoke(DatabaseMutator, parameters);
                        // ExecuteScalarAsync<int> takes the first column of the first row the
                        // generated query returns, and that value is treated as the new row's key.
                        jobPhaseToCreate.KeyId = await conn.ExecuteScalarAsync<int>(DatabaseMutator.GetInsertSqlQuery("bJCJP", parameters.Keys.ToList()),
                            parameters, trans);

                        // Zero counts as failure: the transaction is then disposed without Commit,
                        // which rolls the insert back, and the return below reports the failure.
                        if (jobPhaseToCreate.KeyId != 0)
                        {
                            trans.Commit();
                        }
                    }
                }

                // GetCacheChanges runs only on the success branch and after commit, so its
                // separate connection can see the new row; if it throws, the catch below returns a
                // failed outcome although the insert is already stored.
                return jobPhaseToCreate.KeyId != 0
                    ? QueuedActionHandlerOutcome.Successful(new { Id = jobPhaseToCreate.KeyId },
                        GetCacheChanges(jobPhaseToCreate, actionInstance))
                    : QueuedActionHandlerOutcome.Failed(new
                    {
                        Error = "Error during creation of Job Phase object in Viewpoint"
                    });
            }
            catch (Exception e)
            {
                string errorText = $"An error occured in {nameof(CreateJobPhaseActionHandler)} while processing action instance id {actionInstance.ActionInstanceId}.";
                Logger.Error(errorText, e);

                return QueuedActionHandlerOutcome.Failed(new
                {
                    Error = errorText
                });
            }
        }

        private Action<ViewpointDatabaseMutator, Dictionary<string, object>> GetBeforeQueryExecute(JobPhase jobPhaseToCreate)
        {
            return (mutator, parameters) =>
            {
                // Contract and Phase columns are formatted
                parameters["Contract"] = DatabaseMutator.JobFormatter.GetFormattedValue(jobPhaseToCreate.Contract);
                parameters["Phase"] = DatabaseMutator.JobFormatter.GetFormattedValue(jobPhaseToCreate.Phase);
            };
        }
        
        /// <summary>
        /// Re-reads the inserted row by KeyId with the cache reader's SQL so the cache gets the
        /// cache model shape rather than the input object. Single throws if the query returns no
        /// row or more than one.
        /// </summary>
        private Dictionary<string, object> GetCacheChanges(JobPhase createdJobPhase, ActionInstance actionInstance)
        {
            JobPhaseCacheModel jobPhaseToCache;

            using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
            {
                // creted jobphase has phase id already
                jobPhaseToCache = conn.Query<JobPhaseCacheModel>(JobPhaseDataReader.GetSqlString(createdJobPhase.KeyId),
                    new { Id = createdJobPhase.KeyId }).Single();
            }

            // One insert change carrying the full cache-model row; JArray.FromObject below
            // serializes it to a JSON array of ChangeType and DataObject entries.
            var cacheChanges = new[]
            {
                new
                {
                    ChangeType = "insert",
                    DataObject = jobPhaseToCache
                }
            };

            // recalculate cache key
            string interfaceSystemCacheKey = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            // The cache key joins interface code, version, the literal "data" and the data object
            // URL part, so code "vp", version "2" and URL part "jobphases" give
            // "vp/2/data/jobphases"; it maps to the one-element change array.
            return new Dictionary<string, object>()
            {
                {interfaceSystemCacheKey, JArray.FromObject(cacheChanges) }
            };
        }
    }
}
