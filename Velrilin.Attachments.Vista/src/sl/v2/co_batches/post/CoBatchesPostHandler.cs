/*
 * Posts an 'SL Change' batch from the SLCB table as a queued action. HandleQueuedActionAsync reads
 * the batch key from the input JSON, loads the header and its entry key ids, runs the exit check,
 * locks the batch, validates it and then calls the post procedure. Any step that fails ends the
 * action with a message. Whenever a batch was loaded, the exit check runs again in the finally
 * block. On success the header is upserted in the cache and every entry captured beforehand is
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.sl.v2.co_batches.post
{
    public class CoBatchesPostHandler : PostActionHandlerBase
    {
        /// <summary>
        /// The source and table names passed to the batch helpers and stored procedure calls in
        /// this class.
        /// </summary>
        private const string BatchSource = "SL Change";
        private const string BatchTable = "SLCB";

        public CoBatchesPostHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext
            ) : base(systemConfig, logger, organizationContext, "", "", "", "")
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Declared outside the try so the finally block can tell whether a batch was loaded.
            Batch originalBatch = null;

            using (var conn = GetOpenConnection())
            {
                try
                {
                    var input = JObject.Parse(actionInstance.InputJson);

                    // Uses the caller's PostedDate when it is present and not empty. Otherwise it
                    // uses today's date at midnight in the sortable 's' pattern, which the post
                    // procedure receives as a DateTime.
                    var postedDate = !string.IsNullOrEmpty(input["PostedDate"]?.Value<string>())
                        ? input["PostedDate"].Value<string>()
                        : DateTime.Now.Date.ToString("s");

                    originalBatch = await GetBatch(input, conn, BatchSource);

                    if (originalBatch == null)
                    {
                        return Failed($"no batch found for the provided key: {input["__key"]}");
                    }

                    // Entry key ids are read before posting, so the cache deletes reflect the
                    // batch contents as they were beforehand.
                    var batchEntries = await GetBatchEntries(originalBatch, conn);

                    var (success, message) = ExitCheck(conn, originalBatch, BatchSource, BatchTable);
                    if (!success)
                    {
                        return Failed(message + ".");
                    }

                    (success, message) = LockBatch(conn, originalBatch, "SL");
                    if (!success)
                    {
                        return Failed("Batch lock error: " + message + ".");
                    }

                    // Runs the validation procedure; its findings are judged by
                    // CheckValidationByStatus on the next step rather than from the returned
                    // tuple.
                    BspSLCBVal(conn, originalBatch);

                    var validationErrors = CheckValidationByStatus(originalBatch, conn);
                    if (validationErrors.Any())
                    {
                        return Failed("Validation error: " + string.Join(", ", validationErrors));
                    }

                    (success, message) = BspSLCBPost(conn, originalBatch, postedDate);
                    if (!success)
                    {
                        return Failed("Post error: " + message);
                    }

                    // Re-reads the header so the cache gets its values after posting; if the
                    // header can no longer be found, the copy read before posting is used.
                    var postedBatch = await GetBatch(input, conn, BatchSource) ?? originalBatch;
                    return QueuedActionHandlerOutcome.Successful(new { Success = true }, GetCacheChanges(postedBatch, batchEntries));
                }
                catch (Exception ex)
                {
                    // Any exception, including a database error from a procedure call, is logged
                    // as a warning and turned into a failed outcome instead of propagating.
                    Logger.Warn(ex.Message, ex);
                    return Failed(ex.Message);
                }
                finally
                {
                    // Repeats the exit check on every path once a batch was loaded, whether the
                    // action succeeded, failed or threw; the result of this call is not read.
                    if (originalBatch != null)
                    {
                        ExitCheck(conn, originalBatch, BatchSource, BatchTable);
                    }
                }
            }
        }

        /// <summary>
        /// Builds two lists: one upsert of the header keyed by KeyId, and one delete per entry key
        /// id under the entries path. No entries gives an empty delete list.
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetCacheChanges(Batch originalBatch, IEnumerable<int> batchEntries)
        {
            return new Dictionary<string, List<CacheChange>>
            {
                {
                    "sl/2/data/co_batches", new List<CacheChange>
                    {
                        new CacheChange
                        {
                            Data = JObject.FromObject(originalBatch),
                            Key = $"keyid/{originalBatch.KeyId}",
                            Operation = "upsert"
                        }
                    }
                },
                {
                    "sl/2/data/co_batch_entries", batchEntries.Select(keyId => new CacheChange
                    {
                        Key = $"keyid/{keyId}",
                        Operation = "delete"
                    }).ToList()
                }
            };
        }

        /// <summary>
        /// Calls bspSLCBPost with the batch key parameters plus the posting date and source.
        /// Success means a return code of 0, and the output error message of up to 60 characters is
        /// returned either way.
        /// </summary>
        private (bool, string) BspSLCBPost(SqlConnection conn, Batch batch, string postedDate)
        {
            var parameters = GetBatchHeaderParameters(batch);
            parameters.Add("@dateposted", postedDate, DbType.DateTime, ParameterDirection.Input);
            parameters.Add("@source", BatchSource, DbType.String, ParameterDirection.Input);
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute("bspSLCBPost", parameters, commandType: CommandType.StoredProcedure);

            return (parameters.Get<int>("@rcode") == 0, parameters.Get<string>("@errmsg"));
        }

        private (bool, string) BspSLCBVal(SqlConnection conn, Batch batch)
        {
            var parameters = GetBatchHeaderParameters(batch);
            parameters.Add("@source", BatchSource, DbType.String, ParameterDirection.Input);
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute("bspSLCBVal", parameters, commandType: CommandType.StoredProcedure);

            var failed = parameters.Get<int>("@rcode") != 0
                || (parameters.Get<int>("@rcode") == 0 && string.IsNullOrEmpty(parameters.Get<string>("@errmsg")));

            return (!failed, parameters.Get<string>("@errmsg"));
        }

        private async Task<IEnumerable<int>> GetBatchEntries(Batch originalBatch, SqlConnection conn)
        {
            return await conn.QueryAsync<int>(
                "SELECT KeyID FROM SLCB WITH(NOLOCK) WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId",
                originalBatch);
        }
    }
}
