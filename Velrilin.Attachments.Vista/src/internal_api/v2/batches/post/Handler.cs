/*
 * Posts a batch described by the action input. It reads company, month, batch id, source and table
 * from the JSON, then validates the batch and posts it through one BatchOperations built on a
 * single transaction. The transaction is committed only after both steps report success. A failure
 * from either step returns ActionFailed with that step's error message and the transaction.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.internal_api.v2.batches.post
{
    public class Handler : ActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Keys are read without presence checks, so the input is expected to carry Co, Mth,
            // BatchId, Source and Table. Mth is read as a DateTime and wrapped in BatchMonth.
            var jInputData = JObject.Parse(actionInstance.InputJson);
            var company = jInputData["Co"].Value<int>();
            var month = new BatchMonth(jInputData["Mth"].ToObject<System.DateTime>());
            var batchId = jInputData["BatchId"].Value<int>();
            var source = jInputData["Source"].ToString();
            var table = jInputData["Table"].ToString();

            using (var connection = this.GetOpenConnection())
            using (var transaction = connection.BeginTransaction())
            {
                // The object is constructed with the open transaction, so the validation and
                // posting below are both handed the same transaction.
                var batchOperations = new BatchOperations(transaction, source, table, this.Logger);

                ValidateBatchResult validationResult_company = await batchOperations.ValidateBatchAsync(company, month, batchId, "co");
                if (!validationResult_company.Successful)
                {
                    return ActionFailed(transaction, validationResult_company.ErrorMessage);
                }

                PostBatchResult postResult = await batchOperations.PostBatchAsync(company, month, batchId);
                if (!postResult.Successful)
                {
                    return ActionFailed(transaction, postResult.ErrorMessage);

                }
                // This line is reached only when both results report Successful. Any early return
                // or exception leaves the transaction uncommitted when the using block disposes
                // it.
                transaction.Commit();

                return QueuedActionHandlerOutcome.Successful(new { success = true });
            }
        }
    }
}
