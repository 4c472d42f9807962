/*
 * Posts a PO batch as a queued action and reports the cache updates that follow. Steps run in a
 * fixed order on one connection: load the batch, capture its entry KeyIDs, validate the GL month,
 * run the exit check, lock the batch, and validate the header. Only after that does the post
 * procedure run inside a transaction. On success, the re-read batch is upserted into the batch
 * cache and every captured entry is deleted from the entries cache. The finally block repeats the
 * exit check whenever a batch was loaded.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.po.v2.po_batches.post
{
    public class PostPoBatchHandler : PostActionHandlerBase
    {
        /// <summary>
        /// Passes four empty strings to the base; this handler names its source, table and cache
        /// paths inline instead.
        /// </summary>
        public PostPoBatchHandler(
            ViewpointSystemConfig systemConfig, 
            ILogger logger, 
            IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext, "", "", "", "") { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Declared outside the try block so that the finally block can tell whether a batch
            // was loaded.
            Batch originalBatch = null;
            using var conn = GetOpenConnection();
            try
            {
                // Get the parameters
                var input = JObject.Parse(actionInstance.InputJson);
                // When PostedDate is missing or empty, today's date is used in sortable "s"
                // format, with the time part set to midnight.
                var postedDate = !string.IsNullOrEmpty(input["PostedDate"]?.Value<string>()) ? input["PostedDate"].Value<string>() : DateTime.Now.Date.ToString("s");

                // Take a snapshot of the batch before posting
                originalBatch = await GetBatch(input, conn, "PO Entry");
                if (originalBatch == null)
                    return Failed($"No batch found for the provided key: {input["__key"]}");
                // Entry KeyIDs are captured before posting, so the later cache deletes cover
                // exactly the rows that were in the batch at this point.
                var batchEntries = await GetBatchEntries(originalBatch, conn);

                // Check Month Validation
                (bool result, string msg) = ValidateMonth(conn, originalBatch);
                if (!result)
                    return Failed($"Validate Month error: {msg}.");

                // Check exit criteria
                (result, msg) = ExitCheck(conn, originalBatch, "PO Entry", "POHB");
                if (!result)
                    return Failed($"{msg}.");

                // Lock batch
                (result, msg) = LockBatch(conn, originalBatch, "PO");
                if (!result)
                    return Failed($"Batch lock error: {msg}.");

                //Run header val

                (result, msg) = PoHbValidate(conn, originalBatch);
                var validationChecks = CheckValidationByStatus(originalBatch, conn);
                if (validationChecks.Any())
                    return Failed($"Validation check error: {string.Join(", ", validationChecks)}");
                // Given how PoHbValidate builds its result, this stops the action only when the
                // return code is non-zero and an error message is present.
                if (!result && !string.IsNullOrEmpty(msg))
                    return Failed($"Validation error [{msg}].");

                // Only the post itself runs inside the transaction. It is rolled back when the
                // post returns an error.
                var transaction = conn.BeginTransaction();

                // Run post
                (result, msg) = PoBatchPost(transaction, originalBatch, postedDate);
                if (!result)
                {
                    transaction.Rollback();
                    return Failed($"Post Error: {msg}");
                }
                transaction.Commit();

                // Build cache changes
                var output = new
                {
                    Success = true
                };
                // The batch is read again after the commit, so the upserted cache record reflects
                // its posted state.
                var cacheChanges = await GetCacheChanges(input, batchEntries, conn);
                return QueuedActionHandlerOutcome.Successful(output, cacheChanges);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message, ex);
                return Failed(ex.Message);
            }
            finally
            {
                // Runs after every return once the batch has been loaded, including the successful
                // one; its result is ignored.
                if (originalBatch != null)
                    ExitCheck(conn, originalBatch, "PO Entry", "POHB");
            }
        }

        private async Task<IEnumerable<int>> GetBatchEntries(Batch batch, SqlConnection conn)
        {
            var query = @"SELECT KeyID FROM POHB WITH(NOLOCK) WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId";
            return await conn.QueryAsync<int>(query, batch);
        }

        /// <summary>
        /// For example, entries 10 and 11 yield delete changes "keyid/10" and "keyid/11" under
        /// po_batch_entries, plus one upsert keyed "keyid/{KeyId}" under po_batches.
        /// </summary>
        private async Task<Dictionary<string, List<CacheChange>>> GetCacheChanges(JObject input, IEnumerable<int> batchEntries, SqlConnection conn)
        {
            var newBatch = await GetBatch(input, conn, "PO Entry");
            return new Dictionary<string, List<CacheChange>>
            {
                {
                    "po/2/data/po_batches",
                    new List<CacheChange>
                    {
                        new CacheChange { Data = JObject.FromObject(newBatch), Key = string.Format("keyid/{0}", newBatch.KeyId), Operation = "upsert" }
                    }
                },
                {
                    "po/2/data/po_batch_entries",
                    batchEntries.Select(o => new CacheChange { Key = string.Format("keyid/{0}", o), Operation = "delete" }).ToList()
                }
            };
        }

        private (bool, string) PoHbValidate(SqlConnection conn, Batch batch)
        {
            var parameters = GetBatchHeaderParameters(batch);
            parameters.Add("@source", "PO Entry", DbType.String, ParameterDirection.Input);
            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            conn.Execute("bspPOHBVal", parameters, commandType: CommandType.StoredProcedure);
            // The tuple is true only when @rcode is 0 and @errmsg is non-empty. A zero code with
            // an empty message therefore returns false with an empty message.
            return (!(parameters.Get<int>("@rcode") != 0 || (parameters.Get<int>("@rcode") == 0 && string.IsNullOrEmpty(parameters.Get<string>("@errmsg")))), parameters.Get<string>("@errmsg"));
        }

        /// <summary>
        /// Runs the post procedure on the transaction's connection, so the caller's Commit or
        /// Rollback decides whether its changes remain. The tuple is true when the return code is
        /// 0.
        /// </summary>
        private (bool, string) PoBatchPost(IDbTransaction transaction, Batch batch, string postedDate)
        {
            var parameters = GetBatchHeaderParameters(batch);
            parameters.Add("@dateposted", postedDate, DbType.DateTime, ParameterDirection.Input);
            parameters.Add("@source", "PO Entry", DbType.String, ParameterDirection.Input);
            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            transaction.Connection.Execute("bspPOHBPost", parameters, transaction, null, CommandType.StoredProcedure);
            return (parameters.Get<int>("@rcode") == 0, parameters.Get<string>("@errmsg"));
        }

        private (bool, string) ValidateMonth(SqlConnection conn, Batch batch)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@glco", batch.Co, DbType.Int32, ParameterDirection.Input);
            parameters.Add("@mth", batch.Mth, DbType.DateTime, ParameterDirection.Input);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            conn.Execute("bspGLMonthVal", parameters, commandType: CommandType.StoredProcedure);
            return (parameters.Get<int>("@rcode") == 0, parameters.Get<string>("@msg"));
        }
    }
}
