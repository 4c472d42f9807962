/*
 * Posts an AP Entry batch from a queued action. It reads Co, Mth and BatchId from the input JSON,
 * then validates and posts the batch through one BatchOperations bound to a single transaction.
 * Posting runs only after validation succeeds, and the transaction commits only when both steps
 * succeed; otherwise the failure message goes to ActionFailed together with the transaction.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Threading;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batches.post
{    
    public class Handler : ActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
        }
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var input = JObject.Parse(actionInstance.InputJson);

            var company = input["Co"].Value<int>();
            // Mth is read as a DateTime and wrapped in BatchMonth before either operation uses it.
            var month = new BatchMonth(input["Mth"].ToObject<DateTime>());
            var batchId = input["BatchId"].Value<int>();

            // The using declarations keep the connection and transaction open until the method
            // returns, including both early failure returns.
            using var connection = GetOpenConnection();

            using var transaction = connection.BeginTransaction();

            var batchOperations = new BatchOperations(transaction, "AP Entry", "APHB", Logger);

            var validateResult = await batchOperations.ValidateBatchAsync(company, month, batchId, "co");

            if (!validateResult.Successful)
            {
                return ActionFailed(transaction, validateResult.ErrorMessage, "", "Unexpected Error");
            }

            var postResult = await batchOperations.PostBatchAsync(company, month, batchId);

            if (!postResult.Successful)
            {
                return ActionFailed(transaction, postResult.ErrorMessage, "", "Unexpected Error");
            }

            transaction.Commit();

            return QueuedActionHandlerOutcome.Successful(new { Success = true }, null);
        }
    }
}
