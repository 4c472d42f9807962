/*
 * Posts an AP release-retention batch and returns cache updates for it. HandleQueuedActionAsync
 * finds the batch from the action input and reads its entry keys. It then runs an exit check, a
 * lock, the validation stored procedure, a status check and the posting stored procedure in that
 * order. The exit check, lock, status check and post each return a Failed outcome when they report
 * an error. On success the batch is re-read and upserted into the cache by KeyId, and each entry
 * read before posting gets a delete. Any exception is logged and turned into a Failed outcome.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.ap.v2.rel_retainage_batch.post
{
    public class RelRetainageBatchPostHandler : PostActionHandlerBase
    {
        public RelRetainageBatchPostHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, "", "", "", "")
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Declared outside the try block so the finally block can tell whether a batch was
            // found.
            Batch originalBatch = null;

            using (var conn = GetOpenConnection())
            {
                try
                {
                    JObject input = JObject.Parse(actionInstance.InputJson);
                    // When PostedDate is missing or empty, it falls back to today's date at
                    // midnight in sortable "s" form.
                    string postedDate = !string.IsNullOrEmpty(input["PostedDate"]?.Value<string>()) ? input["PostedDate"].Value<string>() : DateTime.Now.Date.ToString("s");
                    originalBatch = await GetBatch(input, conn, "AP Release");
                    if (originalBatch == null)
                    {
                        // The input's "__key" value is echoed in the failure message.
                        return Failed($"No batch found for the provided key: {input["__key"]}");
                    }

                    // Entry keys are read before posting, so the delete cache changes can be built
                    // from them afterwards.
                    IEnumerable<BatchEntryConfig> batchEntries = await GetBatchEntries(originalBatch, conn);

                    // When Item1 is false, the action stops before the batch is locked, and Item2
                    // carries the reason.
                    var exitValidation = ExitCheck(conn, originalBatch, "AP Release", "APReleaseRetention");
                    if (!exitValidation.Item1)
                    {
                        return Failed($"{exitValidation.Item2}.");
                    }

                    // The lock is requested with source "AP" only after the exit check has passed.
                    var lockBatchValidation = LockBatch(conn, originalBatch, "AP");
                    if (!lockBatchValidation.Item1)
                    {
                        return Failed($"Batch lock error: {lockBatchValidation.Item2}.");
                    }

                    var apValidation = ApReleaseRetentionValidate(conn, originalBatch);

                    var validationErrorMessages = CheckValidationByStatus(originalBatch, conn);
                    if (validationErrorMessages.Any())
                    {
                        return Failed($"Validation error: {string.Join(", ", validationErrorMessages)}");
                    }

                    // Posting runs only once every earlier check has passed, and postedDate is
                    // bound as @dateposted.
                    var batchPostingValidation = ApPostBatch(conn, originalBatch, postedDate);
                    if (!batchPostingValidation.Continue)
                    {
                        return Failed($"Post error: {batchPostingValidation.ValidationMessage}");
                    }

                    var output = new { Success = true };

                    // Built after posting, so the re-read batch shows its state after the post.
                    var cacheChanges = await GetCacheChanges(input, batchEntries, conn);

                    return QueuedActionHandlerOutcome.Successful(output, cacheChanges);
                }
                catch (System.Exception ex)
                {
                    Logger.Warn(ex.Message, ex);
                    return Failed(ex.Message);
                }
                finally
                {
                    // ExitCheck runs again on every path once a batch was found, including
                    // failures and exceptions, and its result is ignored here.
                    if (originalBatch != null)
                    {
                        ExitCheck(conn, originalBatch, "AP Release", "APReleaseRetention");
                    }
                }
            }
        }

        private (bool Continue, string ValidationMessage) ApReleaseRetentionValidate(SqlConnection conn, Batch batch)
        {
            var parameters = GetBatchHeaderParameters(batch);
            parameters.Add("@errmsg", dbType: DbType.String,direction: ParameterDirection.Output, size: 60);
            parameters.Add("@rcode", dbType: DbType.Int32, direction:ParameterDirection.ReturnValue);
            conn.Execute("vspAPReleaseRetentionVal", parameters, commandType: CommandType.StoredProcedure);
            return (parameters.Get<int>("@rcode") == 0, parameters.Get<object>("@errmsg")?.ToString());
        }
        private (bool Continue, string ValidationMessage) ApPostBatch(SqlConnection conn, Batch batch, string postedDate)
        {
            var parameters = GetBatchHeaderParameters(batch);
            parameters.Add("@dateposted", postedDate, dbType: DbType.DateTime, direction: ParameterDirection.Input);
            parameters.Add("@Msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            conn.Execute("vspAPReleaseRetentionPost", parameters, commandType: CommandType.StoredProcedure);
            return (parameters.Get<int>("@rcode") == 0, parameters.Get<object>("@Msg")?.ToString());
        }

        private async Task<IEnumerable<BatchEntryConfig>> GetBatchEntries(Batch batch, SqlConnection conn)
        {
            return await conn.QueryAsync<BatchEntryConfig>(
                "SELECT Co, Mth, BatchId, BatchSeq FROM APReleaseRetention WITH(NOLOCK) WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId",
                batch);
        }

        private async Task<Dictionary<string, List<CacheChange>>> GetCacheChanges(JObject input, IEnumerable<BatchEntryConfig> batchEntries, SqlConnection conn)
        {
            var refreshedBatch = await GetBatch(input, conn, "AP Release");

            // The batch cache gets one upsert, and each entry becomes a delete. For example, Co 1,
            // BatchId 5 and BatchSeq 3 give "natural/1/{Mth}/5/3".
            return new Dictionary<string, List<CacheChange>>()
            {
                {
                    "ap/2/data/rel_retainage_batch",
                    new List<CacheChange>()
                    {
                        new CacheChange()
                        {
                            // For example, a KeyId of 42 gives the cache key "keyid/42".
                            Data = JObject.FromObject(refreshedBatch),
                            Key = $"keyid/{refreshedBatch.KeyId}",
                            Operation = "upsert"
                        }
                    }
                },
                {
                    "ap/2/data/rel_ret_bat_entries",
                    batchEntries.Select(o =>
                            new CacheChange()
                            {
                                Key = $"natural/{o.Co}/{o.Mth}/{o.BatchId}/{o.BatchSeq}", Operation = "delete"
                            })
                        .ToList()
                }
            };
        }
    }
}
