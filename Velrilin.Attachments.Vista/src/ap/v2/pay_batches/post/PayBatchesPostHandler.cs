/*
 * Posts an AP payment batch from a queued action and reports which cached records changed. The
 * handler loads the batch named by the input, records its entry KeyIDs, runs the exit check, locks
 * the batch, runs validation, then calls bspAPPBPost with the posting date. A failed step returns
 * a failure outcome with a prefixed message, and exceptions are logged and returned the same way.
 * After a successful post the batch is read again and returned as an upsert, with every captured
 * entry returned as a delete. A final exit check runs on every path once a batch was found.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Optional;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.ap.v2.pay_batches.post {

    public class PayBatchesPostHandler : PostActionHandlerBase {
        /// <summary>
        /// The base's four name arguments are left empty; this handler passes "AP Payment", "APPB"
        /// and "AP" directly to each call instead.
        /// </summary>
        public PayBatchesPostHandler(
            ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext context) : 
            base(systemConfig, logger, context, string.Empty, string.Empty, string.Empty, string.Empty) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken) {
            Batch originalBatch = null;
            IEnumerable<int> batchEntries;
            bool opSucceeded;
            string opMessage;
            IEnumerable<string> checkErrors;

            using (var conn = GetOpenConnection()) {
                try {
                    var input = JObject.Parse(actionInstance.InputJson);
                    // A missing or empty PostedDate falls back to today's local date in sortable
                    // "s" form, so the time part is always T00:00:00.
                    var postedDate = !string.IsNullOrEmpty(input["PostedDate"]?.Value<string>())
                        ? input["PostedDate"].Value<string>()
                        : DateTime.Now.Date.ToString("s");

                    // When no batch matches, the input's __key value is echoed in the failure
                    // message.
                    originalBatch = await GetBatch(input, conn, "AP Payment");
                    if (originalBatch == null)
                        return Failed(string.Format("No batch found for the provided key: {0}", input["__key"]));

                    // capture IDs before making any changes in case of interference.
                    batchEntries = await GetBatchEntries(originalBatch, conn);

                    // run exit check to mitigate batch already in use.
                    (opSucceeded, opMessage) = ExitCheck(conn, originalBatch, "AP Payment", "APPB");
                    if (!opSucceeded)
                        return Failed(opMessage + ".");

                    // lock batch while posting, and double-check for errors.
                    (opSucceeded, opMessage) = LockBatch(conn, originalBatch, "AP");
                    if (!opSucceeded)
                        return Failed("Batch lock error: " + opMessage + ".");

                    (opSucceeded, opMessage) = APPBVal(conn, originalBatch);

                    // Any returned messages fail the action, joined with ", ", so errors A and B
                    // give "Validation error: A, B".
                    checkErrors = CheckValidationByStatus(originalBatch, conn);
                    if (checkErrors.Any())
                            return Failed("Validation error: " + string.Join(", ", checkErrors));

                    (opSucceeded, opMessage) = APPBPost(conn, originalBatch, postedDate);

                    if (!opSucceeded)
                        return Failed("Post Error: " + opMessage);

                    var success = new {
                        Success = true
                    };

                    // Built after the post so the upsert carries the batch as it now stands, while
                    // delete keys come from IDs captured before any change.
                    var changes = await GetCacheChanges(input, batchEntries, conn);

                    return QueuedActionHandlerOutcome.Successful(success, changes);

                } catch (Exception ex) {
                    // Any exception, including from the stored procedures, becomes a failure
                    // outcome with its message; the finally block still runs.
                    Logger.Warn(ex.Message, ex);
                    return Failed(ex.Message);
                } finally {
                    // Runs after success, early returns and exceptions alike, while the connection
                    // is still open; its result is discarded.
                    if (originalBatch != null)
                        ExitCheck(conn, originalBatch, "AP Payment", "APPB");
                }
            }
        }

        /// <summary>
        /// Cache edits are keyed by data path: entries 5 and 7 give deletes for keyid/5 and
        /// keyid/7.
        /// </summary>
        private async Task<Dictionary<string, List<CacheChange>>> GetCacheChanges(JObject input, IEnumerable<int> batchEntries, SqlConnection conn) {
            var batch = await GetBatch(input, conn, "AP Payment");
            return new Dictionary<string, List<CacheChange>> {
                ["ap/2/data/pay_batches"] = new List<CacheChange> {
                    new CacheChange {
                        Data = JObject.FromObject(batch),
                        Key = $"keyid/{batch.KeyId}",
                        Operation = "upsert"
                    }
                },
                ["ap/2/data/pay_batch_entries"] = batchEntries.Select(o => {
                    return new CacheChange {
                        Key = $"keyid/{o}",
                        Operation = "delete"
                    };
                }).ToList()
            };
        }

        private (bool opSucceeded, string opMessage) APPBPost(SqlConnection conn, Batch batch, string postedDate) {
            var parameters = GetBatchHeaderParameters(batch);
            // The posting date string is sent as a DateTime parameter, so it must convert to a
            // date.
            parameters.Add("@dateposted", value: postedDate, dbType: System.Data.DbType.DateTime, direction: System.Data.ParameterDirection.Input);
            parameters.Add("@msg", value: null, dbType: System.Data.DbType.String, direction: System.Data.ParameterDirection.Output, size: 60);
            parameters.Add("@rcode", value: null, dbType: System.Data.DbType.Int32, direction: System.Data.ParameterDirection.ReturnValue);
            conn.Execute("bspAPPBPost", param: parameters, commandType: System.Data.CommandType.StoredProcedure);
            // A zero return code counts as success; @msg, up to 60 characters, is returned as the
            // message either way.
            return (parameters.Get<int>("@rcode") == 0, parameters.Get<string>("@msg"));
        }

        private (bool opSucceeded, string opMessage) APPBVal(SqlConnection conn, Batch batch) {
            var parameters = GetBatchHeaderParameters(batch);
            parameters.Add("@errmsg", value: null, dbType: System.Data.DbType.String, direction: System.Data.ParameterDirection.Output, size: 60);
            parameters.Add("@rcode", value: null, dbType: System.Data.DbType.Int32, direction: System.Data.ParameterDirection.ReturnValue);
            conn.Execute("bspAPPBVal", param: parameters, commandType: System.Data.CommandType.StoredProcedure);
            return (!(parameters.Get<int>("@rcode") != 0 || (parameters.Get<int>("@rcode") == 0 && string.IsNullOrEmpty(parameters.Get<string>("@errmsg")))), parameters.Get<string>("@errmsg"));
        }

        private async Task<IEnumerable<int>> GetBatchEntries(Batch batch, SqlConnection conn) {
            // Dapper binds @Co, @Mth and @BatchId from the batch's matching properties; NOLOCK
            // reads without waiting on other sessions' locks.
            var sql = "SELECT KeyID FROM APPB WITH(NOLOCK) WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId";
            return await conn.QueryAsync<int>(sql, batch);
        }
    }
}
