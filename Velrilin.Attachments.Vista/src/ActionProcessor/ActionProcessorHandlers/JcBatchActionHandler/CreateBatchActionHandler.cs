/*
 * Creates a batch inside a SQL transaction from the action's input JSON and returns the new batch
 * both as the action result and as an insert cache change. HandleQueuedActionAsync opens a
 * connection, starts a transaction, deserializes a CreateBatchRequest and hands the transaction to
 * a BatchOperations instance built with the "JC MatUse" and "JCCB" arguments. The transaction is
 * committed only after CreateBatchAsync reports success. A failed result returns early, and
 * disposing the uncommitted transaction rolls it back. GetSuccessfulOutcome and GetCacheChanges
 * shape the created Batch for the caller.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JcBatchActionHandler
{
    public class CreateBatchActionHandler : ActionHandlerBase
    {
        public CreateBatchActionHandler(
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
                    // Deserialization runs inside the using blocks, so a malformed payload still
                    // disposes the open connection and transaction before its exception leaves
                    // this method.
                    CreateBatchRequest createBatchRequest = JObject.Parse(actionInstance.InputJson).ToObject<CreateBatchRequest>();
                    BatchOperations.BatchOperations batchOperations = new BatchOperations.BatchOperations(transaction, "JC MatUse", "JCCB", Logger);
                    // Mth is cast to BatchMonth, and PrGroup and PrEndDate travel in
                    // CreateBatchOptions. The batch is created on the shared transaction, so
                    // nothing is visible outside it until Commit.
                    InsertBatchResultV1 result = await batchOperations.CreateBatchAsync(createBatchRequest.Co, (Velrilin.Attachments.Vista.ActionProcessor.BatchOperations.BatchMonth)createBatchRequest.Mth, new CreateBatchOptions() { PrGroup = createBatchRequest.PrGroup, PrEndDate = createBatchRequest.PrEndDate });

                    if (!result.Successful)
                    {
                        var message = "Error Creating Batch: " + result.ErrorMessage;
                        Logger.Error(message);
                        return GetFailedOutcome(message);
                    }
                    // Commit comes only after the success check; the early return above leaves the
                    // transaction uncommitted, so disposal rolls it back.
                    transaction.Commit();
                    return QueuedActionHandlerOutcome.Successful(GetSuccessfulOutcome(result.Batch), GetCacheChanges(actionInstance, result.Batch));
                }
            }
            catch (SqlException exception)
            {
                // Only SqlException is caught here; JSON and other exceptions propagate to the
                // caller.
                Logger.Error("Sql Exception : " + exception.Message, exception);
                return GetFailedOutcome("Sql Exception occured : " + exception.Message);
            }
        }

        /// <summary>
        /// Mth is formatted with the invariant culture, so its text does not depend on the server's
        /// regional settings.
        /// </summary>
        private object GetSuccessfulOutcome(Velrilin.Attachments.Vista.shared.Batch batch) => new
        {
            Co = batch.Co,
            Mth = batch.Mth.ToString(CultureInfo.InvariantCulture),
            BatchId = batch.BatchId,
            Status = batch.Status,
            Rstrict = batch.Rstrict,
            Adjust = batch.Adjust,
            KeyId = batch.KeyId
        };
        /// <summary>
        /// The base class's ErrorText is appended after the message, separated by " : ".
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message) => QueuedActionHandlerOutcome.Failed(new { error = message + " : " + ErrorText });
        private static object GetCacheChanges(ActionInstance actionInstance, Velrilin.Attachments.Vista.shared.Batch batch)
        {
            var cacheAction = new { action = @"insert", data = batch };
            var cacheDataKey = string.Format("{0}/{1}/data/{2}", actionInstance.DataObjectAction.DataObject.SystemInterface.Code, actionInstance.DataObjectAction.DataObject.SystemInterface.Version, actionInstance.DataObjectAction.DataObject.UrlPart);
            var cache = new Dictionary<string, object> { { cacheDataKey, JArray.FromObject(new[] { cacheAction }) } };

            return cache;
        }
    }
}
