/*
 * Creates an AP batch from a queued action's JSON input and reports it back along with a cache
 * change. HandleQueuedActionAsync opens a connection and a transaction, parses the request, asks
 * BatchOperations to create the batch, and commits only when that succeeds. It then reads the new
 * batch row back through GetCacheChanges on the same connection. A failed create or a SqlException
 * becomes a failed outcome built by GetFailedOutcome instead of a thrown exception.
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
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApBatchActionHandler
{
    public class CreateBatchActionHandler : ActionHandlerBase
    {

        public CreateBatchActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // The connection outlives the transaction so GetCacheChanges can still query it
                // after Commit.
                using (var connection = GetOpenConnection())
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        // A malformed input string makes JObject.Parse throw a JSON exception,
                        // which is not a SqlException and so is not caught below.
                        var postBatchRequest = JObject.Parse(actionInstance.InputJson).ToObject<CreateBatchRequest>();

                        // The batch operations share this transaction, so every write they make is
                        // undone unless Commit below runs.
                        var batchOperations = new BatchOperations.BatchOperations(transaction, "AP Entry", "APHB", Logger);
                        var result = await batchOperations.CreateBatchAsync(postBatchRequest.Co, (BatchMonth)postBatchRequest.Mth, new CreateBatchOptions()
                        {
                            PrGroup = postBatchRequest.PrGroup,
                            PrEndDate = postBatchRequest.PrEndDate
                        });

                        // Returning here skips Commit, and disposing the transaction at the end of
                        // its using block rolls the create back.
                        if (!result.Successful)
                        {
                            var errorMessage = "Error Creating Batch: " + result.ErrorMessage;
                            Logger.Error(errorMessage);
                            return GetFailedOutcome(errorMessage);
                        }

                        transaction.Commit();

                        // GetCacheChanges runs after Commit, so its query sees the committed
                        // batch.
                        return QueuedActionHandlerOutcome.Successful(GetSuccessfulOutcome(result.Batch), GetCacheChanges(actionInstance, result.Batch, connection));
                    }
                }
            }
            catch (SqlException ex)
            {
                Logger.Error("Sql Exception : " + ex.Message, ex);
                return GetFailedOutcome("Sql Exception occured : " + ex.Message);
            }
        }

        private object GetSuccessfulOutcome(Velrilin.Attachments.Vista.shared.Batch batch)
        {
            // Month is formatted with the invariant culture so the response text does not depend
            // on the server's locale.
            return new
            {
                Company = batch.Co,
                Month = batch.Mth.ToString(CultureInfo.InvariantCulture),
                BatchId = batch.BatchId,
                Status = batch.Status,
                RoleRestriction = batch.Rstrict,
                AdjustmentBatch = batch.Adjust,
                KeyId = batch.KeyId
            };
        }

        private QueuedActionHandlerOutcome GetFailedOutcome(string message)
        {
            // The message is followed by " : " and the base class's ErrorText, so "Error Creating
            // Batch: x" becomes "Error Creating Batch: x : " plus that text.
            return QueuedActionHandlerOutcome.Failed(new
            {
                error = message + " : " + ErrorText
            });
        }

        private object GetCacheChanges(ActionInstance actionInstance, shared.Batch batch, System.Data.IDbConnection connection)
        {
            // The query runs buffered and with no transaction, and Single throws unless exactly
            // one row matches the new KeyId.
            var createBatch = connection.Query<shared.Batch>(ApBatchDataReader.GetSqlString(batch.KeyId), new { KeyId = batch.KeyId }, null, true).Single();
           
            var actions = new[]
            {
                new
                {
                    type = "insert",
                    context = JObject.FromObject(createBatch)
                }
            };

            // The dictionary key is the data object's route, so Code "AP", Version 2 and UrlPart
            // "batches" give "AP/2/data/batches". Its value is a one-element array holding an
            // insert of the batch row.
            var url = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new Dictionary<string, object>
            {
                [$"{url}"] = JArray.FromObject(actions)
            };
        }
    }
}
