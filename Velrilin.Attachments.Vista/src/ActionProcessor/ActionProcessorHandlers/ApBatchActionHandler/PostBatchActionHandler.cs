/*
 * Validates and then posts an existing AP batch named by KeyId, and returns its id, its status and
 * an upsert for the cache. Validation and posting run through one BatchOperations instance on one
 * transaction, in that order, and Commit is reached only when both succeed. Any exception,
 * including one from bad input JSON, is caught and turned into a failed outcome. GetCacheChanges
 * rereads the batch row after the commit.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.AP;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApBatchActionHandler
{
    public class PostBatchActionHandler : ActionHandlerBase
    {

        public PostBatchActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (var connection = GetOpenConnection())
                {
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        var batch = JObject.Parse(actionInstance.InputJson).ToObject<PostBatchRequest>();
                        var batchOperations = new BatchOperations.BatchOperations(transaction, "AP Entry", "APHB", Logger);
                        // Validation must pass before posting, and a failed validation returns
                        // before any post is attempted.
                        var validationResult = await batchOperations.ValidateBatchAsync(batch.KeyId, "co");

                        if (!validationResult.Successful)
                        {
                            var error = "Error validating batch: " + validationResult.ErrorMessage;
                            Logger.Error(error);
                            // Returning without Commit lets the using block dispose the
                            // transaction and roll it back.
                            return GetFailedOutcome(error);
                        }

                        // Posting runs in the same transaction as validation, and a failure here
                        // also returns before Commit and is rolled back.
                        var result = await batchOperations.PostBatchAsync(batch.KeyId);

                        if (!result.Successful)
                        {
                            var errorMessage = result.ErrorMessage;
                            Logger.Error(errorMessage);
                            return GetFailedOutcome("An error occurred when posting a batch: " + errorMessage);
                        }

                        transaction.Commit();

                        // Status is cast to int so the response carries its numeric value.
                        return QueuedActionHandlerOutcome.Successful(GetSuccessfulOutcome(result.BatchId, (int)result.Status), GetCacheChanges(actionInstance, result.KeyId, connection));
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The catch covers every exception type, so a failure in parsing, validation,
                // posting or the cache reread all end as failed outcomes.
                Logger.Error("Error Postign Batch : " + ex.Message);
                return GetFailedOutcome("Error Postign Batch : " + ex.Message);
            }
        }

        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                error = message + " : " + ErrorText
            });
        }

        private object GetSuccessfulOutcome(int batchId, int batchStatus)
        {
            return new
            {
                BatchId = batchId,
                BatchStatus = batchStatus
            };
        }

        private object GetCacheChanges(ActionInstance actionInstance, long keyId, System.Data.IDbConnection connection)
        {
            // QueryFirst takes the first matching row and throws if none matches. The query runs
            // after the transaction has committed.
            var apBatchData = connection.QueryFirst<shared.Batch>(ApBatchDataReader.GetSqlString(keyId), new { KeyId = keyId });

            var actions = new[]
            {
                new
                {
                    // This is an upsert keyed by the selector: keyId 42 gives "keyid/42", so the
                    // cached batch with that key is replaced, or added if it is absent.
                    type = "upsert",
                    selector = $"{"keyid" }/{keyId}",
                    context = apBatchData
                }
            };

            // The route format is the same as batch creation: Code/Version/data/UrlPart.
            var url = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object>
            {
                [$"{url}"] = JArray.FromObject(actions)
            };

        }

    }
}
