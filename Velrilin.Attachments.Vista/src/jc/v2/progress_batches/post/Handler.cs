/*
 * Posts one progress batch inside a single SQL transaction. The handler reads the batch key from
 * the input's __key object, completes it from HQBC, then validates and posts through
 * BatchOperations for the 'JC Progres' source and JCPP table. It commits only when both steps
 * succeed. On success it returns the batch identifiers and post status, plus an upsert of the
 * batch for the cache. A failed step returns a Bad Request outcome, and any exception is logged
 * and turned into a failed outcome.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using BatchStatus = Velrilin.Attachments.Vista.ActionProcessor.BatchOperations.BatchStatus;
using ProgressBatchKey = Velrilin.Attachments.Vista.jc.v2.progress_batches.ProgressBatchKey;

namespace Velrilin.Attachments.Vista.jc.v2.progress_batches.post
{
    public class Handler : ProgressBatchActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
           : base(systemConfig, logger, organizationContext)
        {
        }

        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (SqlConnection connection = GetOpenConnection())
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    // The input must contain __key; without it input["__key"] is null, ToString
                    // throws, and the catch below reports the failure.
                    JObject input = JObject.Parse(actionInstance.InputJson);

                    ProgressBatchKey progressBatchKey = JsonConvert.DeserializeObject<ProgressBatchKey>(input["__key"].ToString());
                    // The key is replaced by the database copy, so a caller may send only Co, Mth
                    // and BatchId and still get KeyID. A batch that is not found leaves null here,
                    // and the KeyID access below throws into the catch.
                    progressBatchKey = PopulateProgressBatchKey(progressBatchKey);

                    var batchOperations = new BatchOperations(transaction, "JC Progres", "JCPP", Logger);
                    var validateResult = await batchOperations.ValidateBatchAsync(progressBatchKey.KeyID.Value, "co");
                    // Returning here skips Commit, so the using block disposes the transaction
                    // uncommitted and its work rolls back.
                    if (validateResult.Successful == false)
                    {
                        var errorMsg = $"Error validating batch: {validateResult.ErrorMessage}";
                        Logger.Error(errorMsg);
                        return GetFailedOutcome(errorMsg);
                    }
                    
                    var result = await batchOperations.PostBatchAsync(progressBatchKey.KeyID.Value);
                    if (result.Successful == false)
                    {
                        var errorMsg = $"Error Posting Batch: {result.ErrorMessage}";
                        Logger.Error(errorMsg);
                        return GetFailedOutcome(errorMsg);
                    }

                    // GetCacheChanges in the return below runs after this commit and rereads the
                    // batch on its own connection, so the cached copy reflects the posted state.
                    transaction.Commit();
                    
                    return QueuedActionHandlerOutcome.Successful(
                            new
                            {
                                Key = progressBatchKey.KeyID.Value,
                                Co = progressBatchKey.Co.Value,
                                Mth = progressBatchKey.Mth.Value,
                                BatchId = progressBatchKey.BatchId.Value,
                                result.Status,
                                result.Successful
                            },
                           GetCacheChanges(progressBatchKey));
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                // The exception becomes a failed outcome instead of propagating to the action
                // processor.
                return QueuedActionHandlerOutcome.Failed(FormExtensions.ConvertToActionErrorResponse(ex));
            }
        }

        /// <summary>
        /// Every validation or post failure goes through here with the Bad Request code and a
        /// single error; details stay null unless a caller passes them.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message, Dictionary<string, object> details = null)
        {
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
            {
                Code = "Bad Request",
                Errors = { new ActionError { Text = message, Details = details } }
            });
        }
    }
}
