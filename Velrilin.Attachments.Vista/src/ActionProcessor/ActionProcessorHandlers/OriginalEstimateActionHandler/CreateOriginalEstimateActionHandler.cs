/*
 * Creates one original estimate row from a queued action and reports the new key back, along with
 * a cache change. HandleQueuedActionAsync deserializes the action's input JSON and inserts it
 * through DatabaseMutator inside a transaction, then stores the returned key on the same object.
 * The insert receives a callback from GetBeforeQueryExecute, which rewrites the Job and Phase
 * parameters before the query runs. After the commit, GetResponseData builds the reply from the
 * input fields plus the new key. GetCacheChanges then re-reads the stored row on a fresh
 * connection and wraps it as a cache insert.
 */
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;
using GnetLogger;
using PriviNia.Core;
using System;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Data.SqlClient;
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC;
using System.Linq;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.OriginalEstimateActionHandler
{
    public class CreateOriginalEstimateActionHandler : ActionHandlerBase
    {
        public CreateOriginalEstimateActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// Every exception raised inside the try is logged with the action instance id and returned
        /// as a failed outcome, so this method does not throw. That covers malformed JSON, a
        /// failing insert and a failed re-read in GetCacheChanges.
        /// </summary>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                OriginalEstimate originalEstimateToCreate = JObject.Parse(actionInstance.InputJson).ToObject<OriginalEstimate>();

                using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    // The parameter dictionary is the estimate serialized by property name, so
                    // each serialized property becomes one entry. The callback later replaces only
                    // the Job and Phase entries.
                    originalEstimateToCreate.KeyId = await DatabaseMutator.Insert(
                        originalEstimateToCreate,
                        JObject.FromObject(originalEstimateToCreate).ToObject<Dictionary<string, object>>(),
                        GetBeforeQueryExecute(originalEstimateToCreate),
                        conn,
                        trans);

                    // Commit happens inside the using block, so the row is committed before
                    // GetCacheChanges reads it back on a separate connection.
                    trans.Commit();
                }

                // A key of 0 from Insert counts as a failed creation, and the base class's
                // ErrorText is appended to the message.
                if (originalEstimateToCreate.KeyId == 0)
                    return QueuedActionHandlerOutcome.Failed(new
                    {
                        Error = new
                        {
                            ErrorMessage = "Error during creation of Original Estimates object in Viewpoint: " + ErrorText
                        }
                    });
                else
                    return QueuedActionHandlerOutcome.Successful(
                        GetResponseData(originalEstimateToCreate),
                        GetCacheChanges(actionInstance, originalEstimateToCreate)
                    );
            }
            catch (Exception e)
            {
                string message = $"An error occured in {nameof(CreateOriginalEstimateActionHandler)} while processing action instance id {actionInstance.ActionInstanceId}.";
                Logger.Error(message, e);
                return QueuedActionHandlerOutcome.Failed(new
                {
                    Error = new
                    {
                        ErrorMessage = message
                    }
                });
            }
        }

        /// <summary>
        /// Looks the new row up by KeyId with the SQL that OriginalEstimateDataReader builds, so
        /// the cache receives the row as stored, in the cache model's shape, rather than the input
        /// object. Single throws when the query returns no row or more than one. That exception is
        /// caught by HandleQueuedActionAsync.
        /// </summary>
        private Object GetCacheChanges(ActionInstance actionInstance, OriginalEstimate createdOriginalEstimate)
        {
            CacheWriter.Models.JC.OriginalEstimate originalEstimate;
            using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
            {
                originalEstimate = conn.Query<CacheWriter.Models.JC.OriginalEstimate>
                    (OriginalEstimateDataReader.GetSqlString(createdOriginalEstimate.KeyId), new { KeyId = createdOriginalEstimate.KeyId }).Single();
            }

            var outgoingCacheData = new[]
            {
                new
                {
                    Operation = "insert",
                    Data = originalEstimate
                }
            };

            // The cache target is the data object's interface code, version and URL part: Code X,
            // Version 2 and UrlPart estimates give X/2/data/estimates.
            var apiEndPoint = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            return new Dictionary<string, object>()
            {
                { apiEndPoint, Newtonsoft.Json.Linq.JArray.FromObject(outgoingCacheData) }
            };
        }

        /// <summary>
        /// Echoes the identifying fields from the input together with the KeyId that the insert
        /// assigned.
        /// </summary>
        private static object GetResponseData(OriginalEstimate originalEstimate)
        {
            return new
            {
                originalEstimate.JcCo,
                originalEstimate.Job,
                originalEstimate.PhaseGroup,
                originalEstimate.Phase,
                originalEstimate.CostType,
                originalEstimate.KeyId
            };
        }

        /// <summary>
        /// The callback writes formatted Job and Phase values over the raw ones in the parameter
        /// dictionary. It uses the formatters on this handler's DatabaseMutator, and the mutator
        /// argument it receives goes unread.
        /// </summary>
        private Action<ViewpointDatabaseMutator, Dictionary<string, object>> GetBeforeQueryExecute(OriginalEstimate originalEstimate)
        {
            return (ViewpointDatabaseMutator mutator, Dictionary<string, object> parameters) =>
            {
                parameters["Job"] = DatabaseMutator.JobFormatter.GetFormattedValue(originalEstimate.Job);
                parameters["Phase"] = DatabaseMutator.PhaseFormatter.GetFormattedValue(originalEstimate.Phase);
            };
        }
    }
}
