/*
 * Posts a projection batch identified by Co, Mth and BatchId in the input. It validates and posts
 * through BatchOperations for the 'JC Projctn' source and JCPB table within one transaction. Only
 * when both succeed does it commit and reread the batch by the KeyId the post returns, producing a
 * cache change for jc/2/data/proj_batches.
 */
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using BatchStatus = Velrilin.Attachments.Vista.ActionProcessor.BatchOperations.BatchStatus;

namespace Velrilin.Attachments.Vista.jc.v2.proj_batches.post
{
    public class Handler : Vista.ActionProcessor.ActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
           : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // There is no catch in this method, so malformed input or a missing Co, Mth or BatchId
            // throws to the caller.
            JObject input = JObject.Parse(actionInstance.InputJson);

            int company = input["Co"].Value<int>();
            BatchMonth month = new BatchMonth(input["Mth"].ToObject<DateTime>());
            int batchId = input["BatchId"].Value<int>();

            using (SqlConnection connection = GetOpenConnection())
            using (SqlTransaction transaction = connection.BeginTransaction())
            {
                var batchOperations = new BatchOperations(transaction, "JC Projctn", "JCPB", Logger);
                ValidateBatchResult validateResult = await batchOperations.ValidateBatchAsync(company, month, batchId);
                if (validateResult.Successful == false)
                {
                    // Returning here skips the Commit below.
                    return ActionFailed(transaction, validateResult.ErrorMessage);
                }
                var postResult = await batchOperations.PostBatchAsync(company, month, batchId);
                if (postResult.Successful == false)
                {
                    return ActionFailed(transaction, postResult.ErrorMessage);
                }

                // Committing before GetCacheChanges means the reread sees the posted batch.
                transaction.Commit();
                var changes = await GetCacheChanges(postResult.KeyId);

                return QueuedActionHandlerOutcome.Successful(
                    new { Success = true }, changes);
            }
        }

        /// <summary>
        /// Rereads the batch by KeyId and wraps it in one cache change whose key is built from that
        /// same KeyId.
        /// </summary>
        private async Task<Dictionary<string, List<CacheChange>>> GetCacheChanges(long keyId)
        {
            var reader = new DataReader(SystemConfig, Logger);
            var changed = await reader.GetViewpointObjectAsync(keyId);

             return new Dictionary<string, List<CacheChange>>
            {
                {
                    "jc/2/data/proj_batches" , new List<CacheChange>
                    {
                        new CacheChange
                        {
                            Data = changed,
                            Key = $"keyid/{keyId}",
                            Operation = "insert"
                        }
                    }
                }
            };
        }
    }
}
