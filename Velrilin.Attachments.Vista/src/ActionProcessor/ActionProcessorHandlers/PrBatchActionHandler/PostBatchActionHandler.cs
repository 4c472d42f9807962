/*
 * Validates and then posts an existing PR entry batch, identified by the KeyId in the action
 * input, inside one transaction. BatchOperations, bound to that transaction with source PR Entry
 * and table PRTB, validates first and posts second. If either step fails, the handler returns
 * before Commit, so the disposed transaction rolls everything back. After the commit,
 * GetCacheChanges re-reads the batch on the same connection and sends it to the cache as an
 * insert. The reply carries only the batch id and status.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System.Data.SqlClient;
using System.Threading;
using System.Data;
using System.Linq;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PrBatchActionHandler
{
    public class PostBatchActionHandler : ActionHandlerBase
    {
        public PostBatchActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// Every exception is logged and returned as a failed outcome built from the bare exception
        /// message, so this method does not throw.
        /// </summary>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (SqlConnection connection = GetOpenConnection())
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    PostBatchRequest batch = JObject.Parse(actionInstance.InputJson).ToObject<PostBatchRequest>();

                    BatchOperations.BatchOperations batchOperations = new BatchOperations.BatchOperations(transaction, source: "PR Entry", tableName: "PRTB", Logger);
                    // Posting is attempted only after validation succeeds. The second argument is
                    // the literal co.
                    ValidateBatchResult res = await batchOperations.ValidateBatchAsync(batch.KeyId, "co");

                    if (!res.Successful)
                    {
                        string message = "Error validating batch: " + res.ErrorMessage;
                        Logger.Error(message);
                        return GetFailedOutcome(message);
                    }

                    // Validation and posting share one BatchOperations, and so one transaction,
                    // which makes them commit together or not at all.
                    PostBatchResult postBatchResult = await batchOperations.PostBatchAsync(batch.KeyId);

                    if (!postBatchResult.Successful)
                    {
                        string message = "An error was encountered when trying to post a batch: " + postBatchResult.ErrorMessage;
                        Logger.Error(message);
                        return GetFailedOutcome(message);
                    }

                    // Committing first makes the re-read in GetCacheChanges return the batch as
                    // posted.
                    transaction.Commit();

                    return QueuedActionHandlerOutcome.Successful(GetSuccessfulOutcome(postBatchResult),
                        GetCacheChanges(actionInstance, postBatchResult, connection));
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error while posting batch : " + e.Message);
                return GetFailedOutcome(e.Message);
            }
        }

        /// <summary>
        /// Each failure message gets the base class's ErrorText appended after " : ".
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                Message = message + " : " + ErrorText,
            });
        }

        /// <summary>
        /// The caller receives only the batch id and status from the posting result.
        /// </summary>
        private object GetSuccessfulOutcome(PostBatchResult batch)
        {
            return new
            {
                batch.BatchId,
                batch.Status
            };
        }

        /// <summary>
        /// Looks the batch up by the KeyId on the posting result. Single throws when zero or
        /// several rows match.
        /// </summary>
        private object GetCacheChanges(ActionInstance actionInstance, PostBatchResult batch, IDbConnection connection)
        {
            Batch fetchedBatch = connection.Query<Batch>(PrBatchDataReader.GetSqlString(batch.KeyId), new { batch.KeyId }).Single();

            var outgoingCacheData = new[]
            {
                new
                {
                    // Unlike the PO posting handler, this entry is an insert and carries no
                    // KeyString.
                    Operation = "insert",
                    Data = fetchedBatch
                }
            };

            // For example, Code X, Version 2 and UrlPart prbatches give X/2/data/prbatches.
            var apiEndPoint = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            return new Dictionary<string, object>()
            {
                { apiEndPoint, JArray.FromObject(outgoingCacheData) }
            };
        }
    }
}
