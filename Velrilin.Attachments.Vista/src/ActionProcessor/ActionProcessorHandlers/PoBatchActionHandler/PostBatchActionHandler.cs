/*
 * Validates and then posts an existing PO entry batch, identified by the KeyId in the action
 * input, within one transaction. BatchOperations, bound to that transaction with source PO Entry
 * and table POHB, runs validation first and posting second. If either step fails, the handler
 * returns a failed outcome before Commit, so disposing the transaction rolls the work back. After
 * the commit, GetCacheChanges re-reads the batch on the same connection and emits an upsert keyed
 * by KeyId. GetSuccessfulOutcome replies with only the batch id and status.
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
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System.Data.SqlClient;
using System.Threading;
using System.Data;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchActionHandler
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
        /// Every exception is logged by its message alone and returned as a failed outcome, so this
        /// method does not throw.
        /// </summary>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (SqlConnection connection = GetOpenConnection())
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    PostBatchRequest batch = JObject.Parse(actionInstance.InputJson).ToObject<PostBatchRequest>();

                    var batchOperations = new BatchOperations.BatchOperations(transaction, source: "PO Entry", tableName: "POHB", Logger);
                    // Posting runs only after validation reports success. The second argument is
                    // passed as the literal co.
                    ValidateBatchResult validateBatchResult = await batchOperations.ValidateBatchAsync(batch.KeyId, "co");

                    if (!validateBatchResult.Successful)
                    {
                        string message = "Error validating batch: " + validateBatchResult.ErrorMessage;
                        Logger.Error(message);
                        return GetFailedOutcome(message);
                    }

                    // Posting uses the same BatchOperations, and therefore the same transaction,
                    // as validation, so both steps commit together or not at all.
                    PostBatchResult postBatchResult = await batchOperations.PostBatchAsync(batch.KeyId);

                    if (!postBatchResult.Successful)
                    {
                        string message = "Error Creating Batch: " + postBatchResult.ErrorMessage;
                        Logger.Error(message);
                        return GetFailedOutcome(message);
                    }

                    // Committing before GetCacheChanges means the re-read below returns the batch
                    // in its posted state.
                    transaction.Commit();

                    return QueuedActionHandlerOutcome.Successful(GetSuccessfulOutcome(postBatchResult),
                        GetCacheChanges(actionInstance, postBatchResult, connection));
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error Posting Batch : " + e.Message);
                return GetFailedOutcome("Error Posting Batch : " + e.Message);
            }
        }

        /// <summary>
        /// The base class's ErrorText is appended to every failure message after " : ".
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                Message = message + " : " + ErrorText,
            });
        }

        /// <summary>
        /// Only the batch id and status from the posting result go back to the caller.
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
        /// The batch is looked up by the KeyId on the posting result. QueryFirst takes the first
        /// matching row and throws if there is none.
        /// </summary>
        private object GetCacheChanges(ActionInstance actionInstance, PostBatchResult batch, IDbConnection connection)
        {
            Batch fetchedBatch = connection.QueryFirst<Batch>(PoBatchDataReader.GetSqlString(batch.KeyId), new { batch.KeyId });

            var outgoingCacheData = new[]
            {
                new
                {
                    // The upsert is addressed by KeyString: KeyId 42 gives keyid/42, which names
                    // the cached batch this entry applies to.
                    Operation = "upsert",
                    KeyString = $"{"keyid"}/{batch.KeyId}",
                    Data = fetchedBatch
                }
            };

            // For example, Code X, Version 2 and UrlPart pobatches give X/2/data/pobatches.
            var apiEndPoint = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            return new Dictionary<string, object>()
            {
                { apiEndPoint, JArray.FromObject(outgoingCacheData) }
            };
        }
    }
}
