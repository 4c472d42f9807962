/*
 * Validates and then posts an existing batch, identified by the KeyId in the input JSON, within
 * one SQL transaction. BatchOperations is built on that transaction with the same "JC MatUse" and
 * "JCCB" arguments as batch creation. ValidateBatchAsync must succeed before PostBatchAsync runs,
 * and Commit happens only after both succeed. Either failure returns early and leaves the
 * transaction uncommitted, so its disposal rolls it back. Any exception becomes a failed outcome
 * carrying the full exception text.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JcBatchActionHandler
{
    public class PostBatchActionHandler : ActionHandlerBase
    {
        public PostBatchActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (SqlConnection connection = GetOpenConnection())
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    PostBatchRequest batch = JObject.Parse(actionInstance.InputJson).ToObject<PostBatchRequest>();
                    var batchOperations = new BatchOperations.BatchOperations(transaction, "JC MatUse", "JCCB", Logger);

                    // Validation runs on the same transaction as posting, so a failed validation
                    // stops here and nothing is committed.
                    ValidateBatchResult validateBatchResult = await batchOperations.ValidateBatchAsync(batch.KeyId, "co");
                    if (!validateBatchResult.Successful)
                    {
                        var message = "Error validating batch: " + validateBatchResult.ErrorMessage;
                        Logger.Error(message);
                        return GetFailedOutcome(message);
                    }
                    PostBatchResult result = await batchOperations.PostBatchAsync(batch.KeyId);
                    if (!result.Successful)
                    {
                        var message = "Error Posting Batch: " + result.ErrorMessage;
                        Logger.Error(message);
                        return GetFailedOutcome(message);
                    }
                    // Commit is reached only when both validation and posting succeeded.
                    transaction.Commit();
                    return QueuedActionHandlerOutcome.Successful(GetSuccessfulOutcome(result), GetCacheChanges(actionInstance, result));
                }
            }
            catch (Exception exception)
            {
                // Every exception type is caught here, including JSON parse and SQL errors.
                // exception.ToString() puts the stack trace into the returned error text.
                Logger.Error($"A fatal error was encountered when posting a batch.", exception);
                return GetFailedOutcome(exception.ToString());
            }
        }
        private QueuedActionHandlerOutcome GetFailedOutcome(string message) => QueuedActionHandlerOutcome.Failed(new { error = message + " : " + ErrorText });
        /// <summary>
        /// Only BatchId and Status go back to the caller, while the cache change below carries the
        /// whole PostBatchResult.
        /// </summary>
        private object GetSuccessfulOutcome(PostBatchResult batch) => new { batchId = batch.BatchId, status = batch.Status };
        private static object GetCacheChanges(ActionInstance actionInstance, PostBatchResult batch)
        {
            // The cache entry is an insert whose data is the PostBatchResult, stored under the
            // interface code, version and data object URL part key.
            var cacheAction = new { action = @"insert", data = batch };
            var cacheDataKey = string.Format("{0}/{1}/data/{2}", actionInstance.DataObjectAction.DataObject.SystemInterface.Code, actionInstance.DataObjectAction.DataObject.SystemInterface.Version, actionInstance.DataObjectAction.DataObject.UrlPart);
            var cache = new Dictionary<string, object> { { cacheDataKey, JArray.FromObject(new[] { cacheAction }) } };

            return cache;
        }
    }
}
