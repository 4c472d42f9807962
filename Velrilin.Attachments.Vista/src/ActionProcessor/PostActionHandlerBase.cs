using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using GnetLogger;
using PriviNia.Core;
using Polly;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    /// <summary>
    /// Subclasses either override HandleQueuedActionAsync or supply Source, TableName, both cache
    /// endpoints, and implementations of Validate and Post.
    /// </summary>
    public abstract class PostActionHandlerBase : ActionHandlerBase
    {
        protected readonly string Source;
        protected readonly string TableName;
        private readonly string BatchCacheEndpoint;
        private readonly string BatchEntriesCacheEndpoint;

        public PostActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext,
                                    string source = "", string tableName = "", string batchCacheEndpoint = "",
                                    string batchEntriesCacheEndpoint = "") : 
            base(systemConfig, logger, organizationContext)
        {
            Source = source;
            TableName = tableName;
            BatchCacheEndpoint = batchCacheEndpoint;
            BatchEntriesCacheEndpoint = batchEntriesCacheEndpoint;
        }

        /// <summary>
        /// Validates the system entry that we are about to Post.
        /// This should be the equivalent of Viewpoint Vitals, ValidationUtilities method "CheckBatchRecords"
        /// </summary>
        /// <param name="conn">Connection to Viewpoint</param>
        /// <param name="batch">Batch that holds the system entries that we need to check</param>
        /// <returns>Tuple with a success flag and an error message.</returns>
        protected virtual (bool, string) Validate(SqlConnection conn, Batch batch)
        {
            // Reached only when a subclass uses the default flow without overriding this method;
            // the exception is caught and turned into a failed outcome.
            throw new NotImplementedException("If HandleQueuedActionAsync is not overriden, you need to implement/override Validate and Post.");
        }

        /// <summary>
        /// Attempts to post the system entries that are part of the batch.
        /// If the post error out, you don't need to do anything to reverse your changes.
        /// PostingControl.PostBatch takes care of that for you.
        /// 
        /// Remember to call the respective pdProcessJCJP/pdProcessINJP/etc factor for the source type you are implementing.
        /// </summary>
        /// <param name="conn">Connection to Viewpoint</param>
        /// <param name="batch">Batch that holds the system entries that we need to post.</param>
        /// <returns>Tuple with a success flag and an error message.</returns>
        protected virtual (bool, string) Post(SqlConnection conn, Batch batch, string postedDate)
        {
            throw new NotImplementedException("If HandleQueuedActionAsync is not overriden, you need to implement/override Validate and Post.");
        }

        /// <summary>
        /// Returns all the system entries that match the batch.
        /// </summary>
        private async Task<IEnumerable<int>> GetBatchEntries(Batch originalBatch, SqlConnection conn)
        {
            // TableName is put straight into the SQL text, so it must be a real table name from
            // the handler, never user input.
            return await conn.QueryAsync<int>($"SELECT KeyID FROM {TableName} WITH(NOLOCK) WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId", originalBatch);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var input = JObject.Parse(actionInstance.InputJson);
            // An absent or empty PostedDate falls back to today's local date at midnight in
            // sortable "s" format, e.g. 2024-03-05T00:00:00; any other value is passed through
            // unparsed.
            var postedDate = PostDate(input);

            using var conn = GetOpenConnection();

            var originalBatch = await GetBatch(input, conn, Source);
            // Checked before the try block, so the finally clause never runs with a null batch.
            if(originalBatch == null) return Failed($"No batch found for the provided key: {input["__key"]}");

            // Get the batch entries before we run the post process, since after the post, the batch entries will no longer exists since they move over to another table.
            var batchEntries = (await GetBatchEntries(originalBatch, conn)).ToList();

            try
            {
                // Find out if the current user has locked this batch.
                // This check has to be right before the lock since the lock check mechanism depends on SESSION_CONTEXT.
                var (exitCheckSuccessful, exitCheckError) = ExitCheck(conn, originalBatch, Source, TableName);
                if (!exitCheckSuccessful) return Failed("Exit error: " + exitCheckError);

                var locker = new Locker(SystemConfig, Logger, Source, TableName);
                using var transaction = conn.BeginTransaction();
                // Mth is sent in sortable "s" format, so the lock input carries the full month
                // date as text.
                await locker.Lock(new LockInput(originalBatch.Co, originalBatch.Mth.ToString("s"), originalBatch.BatchId), transaction);
                // Committing before validation means the lock holds on its own, independent of the
                // later Validate and Post calls on the same connection.
                transaction.Commit();

                var (validSuccessful, validationError) = Validate(conn, originalBatch);
                if (!validSuccessful) return Failed("Validation error: " + validationError);

                // After the validation we always need to check for validation warnings.
                // The posting will not proceed if there are validation errors or warnings.
                var validationErrorOrWarnings = CheckValidationByStatus(originalBatch, conn);
                if (validationErrorOrWarnings.Any())
                {
                    return Failed("Validation check error: " + string.Join(", ", validationErrorOrWarnings));
                }

                // postedDate is the sortable-format string produced by PostDate, not a DateTime.
                var (postSuccessful, postError) = Post(conn, originalBatch, postedDate);
                if (!postSuccessful) return Failed("Post error: " + postError);

                // The batch is read again after posting so the cache receives its new state rather
                // than the pre-post copy.
                var updatedBatch = await GetBatch(input, conn, Source);
                return QueuedActionHandlerOutcome.Successful(new { Success = true },
                    GetCacheChanges(updatedBatch, batchEntries, BatchCacheEndpoint, BatchEntriesCacheEndpoint));
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace; the same message is returned to
                // the caller.
                Logger.Error("Unexpected error: " + ex.Message);
                return Failed(ex.Message);
            }
            finally
            {
                // Runs even when an earlier step failed or threw, so the batch is released again;
                // its result is ignored here so the original outcome is what gets returned.
                if(originalBatch != null) ExitCheck(conn, originalBatch, Source, TableName);
            }
        }

        private string PostDate(JObject input)
        {
            if (string.IsNullOrEmpty(input["PostedDate"]?.Value<string>()))
            {
                return DateTime.Now.Date.ToString("s");
            }

            return input["PostedDate"].Value<string>();
        }

        protected DynamicParameters GetBatchHeaderParameters(Batch batch)
        {
            var p = new DynamicParameters();
            p.Add("@co", batch.Co, DbType.Int32, ParameterDirection.Input);
            p.Add("@mth", batch.Mth, DbType.DateTime, ParameterDirection.Input);
            p.Add("@batchid", batch.BatchId, DbType.Int32, ParameterDirection.Input);
            return p;
        }

        protected async Task<Batch> GetBatch(JObject input, SqlConnection conn, string source)
        {
            var batch = input["__key"].ToObject<Batch>();
            // A nonzero KeyID takes precedence; Co, Mth, BatchId and Source are used only when the
            // key has no KeyID.
            if(batch.KeyId != 0)
            {
                // Returns null when no row matches; more than one match throws.
                return await conn.QuerySingleOrDefaultAsync<Batch>("SELECT * FROM HQBC with (NOLOCK) WHERE KeyID = @KeyId", batch);
            }

            var parameters = new DynamicParameters(batch);
            parameters.Add("@Source", source);
            return await conn.QuerySingleOrDefaultAsync<Batch>(
                "SELECT * FROM HQBC with (NOLOCK) WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId AND Source = @Source", parameters);
        }

        protected QueuedActionHandlerOutcome Failed(string error)
        {
            return QueuedActionHandlerOutcome.Failed(new
            {
                error = "Bad Request",
                details = new[]
                {
                    new
                    {
                        // Null error text becomes an empty message so the response shape stays the
                        // same.
                        message = error ?? ""
                    }
                }
            });
        }

        protected (bool, string) ExitCheck(SqlConnection conn, Batch batch, string source, string tableName)
        {
            var p = GetBatchHeaderParameters(batch);
            p.Add("@source", source, DbType.String, ParameterDirection.Input);
            p.Add("@tablename", tableName, DbType.String, ParameterDirection.Input);
            p.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute("bspHQBCExitCheck", p, commandType: CommandType.StoredProcedure);

            // A return code of 0 means success; any other code leaves the reason in @errmsg, which
            // holds at most 60 characters.
            var success = p.Get<int>("@rcode") == 0;
            return (success, p.Get<string>("@errmsg"));
        }

        protected (bool, string) LockBatch(SqlConnection conn, Batch batch, string mod)
        {
            var p = GetBatchHeaderParameters(batch);
            p.Add("@mod", mod, DbType.String, ParameterDirection.Input);
            p.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute("bspHQBatchProcessLock", p, commandType: CommandType.StoredProcedure);

            // Same convention as ExitCheck: 0 is success, and @errmsg carries up to 60 characters
            // of reason.
            var success = p.Get<int>("@rcode") == 0;
            return (success, p.Get<string>("@errmsg"));
        }

        protected IEnumerable<string> CheckValidationByStatus(Batch originalBatch, SqlConnection conn)
        {
            var status = conn.ExecuteScalar<int>("SELECT Status from HQBC with (nolock) where Co = @Co and Mth = @Mth and BatchId = @BatchId", originalBatch);
            
            // A value of 2 means that the batch validation failed.
            // https://help.viewpointconnect.com/customize/customize.htm
            if (status != (int)BatchStatus.ValidationErrors)
            {
                return new List<string>();
            }

            // Every error text stored for the batch is returned, so each one appears joined with
            // commas in the failure message.
            return conn.Query<string>("SELECT ErrorText from HQBE with (nolock) where Co = @Co and Mth = @Mth and BatchId = @BatchId", originalBatch);
        }

        /// <summary>
        /// Produces one upsert for the batch and one delete per entry id; with no entries the
        /// entries endpoint still gets an empty list.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(Batch originalBatch, IEnumerable<int> batchEntriesIds, string batchCacheEndpoint, string batchEntriesCacheEndpoint)
        {
            // Both endpoints are dictionary keys, so if they are equal the initializer throws on
            // the duplicate key.
            return new Dictionary<string, List<CacheChange>>()
            {
                {
                    batchCacheEndpoint, new List<CacheChange>()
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
                    batchEntriesCacheEndpoint, batchEntriesIds.Select(o => {
                        return new CacheChange
                        {
                            Key = $"keyid/{o}",
                            Operation = "delete"
                        };
                    }).ToList()
                },
            };
        }
    }
}
