/*
 * Moves batch rows in the HQBC table through create, lock, validate, post and unlock, using the
 * transaction given to the constructor and its connection. Each public operation reads the batch
 * row with the current login attached as CurrentUser. It then checks the status and the InUseBy
 * holder, and writes the current login into InUseBy. Validation and posting then call a stored
 * procedure whose name is built from TableName and poll the row's status once a second until it
 * settles. Create and upsert first check the month against open accounting periods, insert with
 * retries, and then reopen the new row. Refusals come back as result objects carrying a message,
 * and a batch that ends in ValidationErrors is reset to status 0 with no holder.
 */
using Dapper;
using GnetLogger;
using Polly;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.shared;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchOperations
{
    /// <summary>
    /// Each instance holds one source and one table name, and every stored procedure name and
    /// insert parameter below is derived from them.
    /// </summary>
    public class BatchOperations : IBatchOperations
    {
        /// <summary>
        /// Command timeout in seconds for each stored procedure call: insert, month check, validate
        /// and post.
        /// </summary>
        private const int SQL_TIMEOUT = 180;
        public string Source { get; }
        public string TableName { get; }
        /// <summary>
        /// Every query runs on this transaction's connection and enlists in it; nothing here
        /// commits or rolls back, so the caller owns both.
        /// </summary>
        public IDbTransaction Transaction { get; set; }
        public PriviNia.Core.IDbConnectionFactory ConnectionFactory { get; }
        public ILogger Logger { get; set; }

        /// <summary>
        /// A blank source or table name, or a null transaction, is rejected up front; the logger is
        /// stored as given, without a check.
        /// </summary>
        public BatchOperations(IDbTransaction transaction, string source, string tableName, ILogger logger)
        {
            if (string.IsNullOrWhiteSpace(source))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(source));
            if (string.IsNullOrWhiteSpace(tableName))
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(tableName));
            Transaction = transaction ?? throw new ArgumentNullException(nameof(transaction));
            Source = source;
            TableName = tableName;
            Logger = logger;
        }

        /// <summary>
        /// Checks the month, inserts through bspHQBCInsert with retries, reads the new KeyID back,
        /// reopens the row and returns it as it reads now. A failed month check returns its message
        /// before any insert.
        /// </summary>
        public async Task<InsertBatchResultV1> CreateBatchAsync(int company, BatchMonth batchMonth, CreateBatchOptions createBatchToInsert = null) 
        {
            // The parameters are built once and reused by every retry, so the output @errmsg and
            // the return @rcode are read from the last attempt.
            var parameters = GetInsertBatchParameters(company, batchMonth, createBatchToInsert);

            var validateResult = await CheckBatchMonthWithinOpenAccountingPeriods(company, batchMonth, Source, Transaction.Connection, Transaction);
            if (!validateResult.Ok)
                return new InsertBatchResultV1(validateResult.Msg);

            // Only SqlException is retried. There are up to three more tries, after waits of 2, 4
            // and 8 seconds (2 to the power of the retry number), so four executions in all.
            var asyncPolicy = Policy.Handle<SqlException>().WaitAndRetryAsync(
                retryCount: 3,
                sleepDurationProvider: retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt))
            );

            var newBatchId = 0;
            var attempt = 0;
            var errMsg = "";
            await asyncPolicy.ExecuteAsync(async () =>
            {
                attempt++;
                try
                {
                    await Transaction.Connection.ExecuteAsync("bspHQBCInsert", parameters, Transaction, commandType: CommandType.StoredProcedure, commandTimeout: SQL_TIMEOUT);
                }
                catch (SqlException ex)
                {
                    // The failure is logged and kept, then rethrown so the policy can decide
                    // whether to retry.
                    errMsg = $"Fail when creating batch with serverity {ex.Class}: {ex.Message}";
                    Logger.Error(errMsg);
                    throw;
                }

                // The procedure's return value is the new batch id; 0 means it refused, and
                // @errmsg holds the reason.
                newBatchId = parameters.Get<int>("@rcode");

                if (newBatchId == 0)
                {
                    var msg = parameters.Get<string>("@errmsg");
                    Logger.Warn($"Attempt to create batch: {attempt}. Error: {msg}");
                    // A plain Exception is not the type the retry policy handles, so a refusal is
                    // not retried and leaves this method.
                    throw new Exception(msg);
                }
            });

            if (!string.IsNullOrEmpty(errMsg))
                return new InsertBatchResultV1(errMsg);

            // Reads the KeyID of the row just inserted in this transaction, matched by company,
            // month text and the returned batch id.
            var keyId = Transaction.Connection
                .ExecuteScalar<int>($"SELECT KeyID FROM HQBC WITH (NOLOCK)WHERE Co = @company AND Mth = @batchMonth AND BatchId = @newBatchId", new
                {
                    company,
                    batchMonth = batchMonth.ToString(),
                    newBatchId
                }, Transaction);

            // Clears any holder and sets status 0, so the new batch is returned open and unlocked.
            await OpenBatchAndRemoveInUseByLock(keyId, Transaction.Connection, Transaction);

            return new InsertBatchResultV1(await GetBatchInternalAsync(keyId, Transaction));
        }

        /// <summary>
        /// With a VelrilinBatchId, reuses an open batch whose Notes carry the same marker, or
        /// creates one; without it, always creates. When there are notes, they are then written and
        /// the batch is reread.
        /// </summary>
        public async Task<InsertBatchResultV1> UpsertBatchAsync(Batch input)
        {
            InsertBatchResultV1 createdBatch;

            if (!string.IsNullOrEmpty(input.VelrilinBatchId))
            {
                var velrilinBatchIdTemplate = NoteTmpl(input.VelrilinBatchId);
                // The marker block is appended to the caller's notes, so Notes is never blank on
                // this path and the update below always runs on success. Example: id A1 adds a
                // block containing "Velrilin Batch ID: A1", which FindOpenBatch later matches.
                input.Notes = input.Notes + "\r\n\r\n##### DO NOT CHANGE #####\r\n\r\n" + velrilinBatchIdTemplate + "\r\n\r\n#####################";

                // The search uses the input's Source and TableName, while CreateBatchAsync uses
                // this instance's values.
                var openBatch = FindOpenBatch(input.Co, input.Mth, input.VelrilinBatchId, input.Source, input.TableName);

                if (openBatch.HasValue)
                {
                    // A reused batch is wrapped as a successful result, without the month check or
                    // an insert.
                    createdBatch = new InsertBatchResultV1(await GetBatchInternalAsync(openBatch.Value, Transaction));
                }
                else
                {
                    createdBatch = await CreateBatchAsync(input.Co, input.Mth, new CreateBatchOptions
                    {
                        PrGroup = input.PrGroup,
                        PrEndDate = input.PrEndDate
                    });
                }
            }
            else
            {
                createdBatch = await CreateBatchAsync(input.Co, input.Mth, new CreateBatchOptions
                {
                    PrGroup = input.PrGroup,
                    PrEndDate = input.PrEndDate
                });
            }

            // For a reused batch this overwrites its Notes with the new text, marker included; the
            // reread makes the result show the stored notes.
            if (createdBatch.Successful && !string.IsNullOrWhiteSpace(input.Notes))
            {
                var batchKeyId = createdBatch.Batch.KeyId;

                await UpdateBatch(input.Notes, batchKeyId);

                createdBatch = new InsertBatchResultV1(await GetBatchInternalAsync(batchKeyId, Transaction));
            }

            return createdBatch;
        }

        /// <summary>
        /// Replaces the whole Notes column of one row; nothing is merged with the earlier text.
        /// </summary>
        private async Task UpdateBatch(string notes, long keyId) 
        {
            string updateSql = @"UPDATE HQBC SET Notes = @Notes WHERE KeyID = @KeyId";

            await Transaction.Connection.ExecuteAsync(updateSql, new
            {
                notes,
                keyId
            }, Transaction);
        }

        /// <summary>
        /// Returns the KeyID of an open batch (status 0, free or held by this login) whose Notes
        /// contain the marker for the id, or null when none matches. With several matches,
        /// ExecuteScalar takes the first row.
        /// </summary>
        private long? FindOpenBatch(int company, BatchMonth month, string batchVelrilinId, string source, string table)
        {
            var query = $@"SELECT KeyID 
                FROM HQBC WITH (NOLOCK) 
                WHERE 
                    Co = @company AND
                    Mth = @month AND
                    Source = @source AND
                    TableName = @table AND
                    (InUseBy IS null OR InUseBy = SUSER_SNAME()) AND
                    Status = 0 AND
                    Notes LIKE @batchVelrilinId";

            // The marker is wrapped in % so LIKE finds it anywhere in Notes.
            var param = new { company, month = month.ToString(), batchVelrilinId = $"%{NoteTmpl(batchVelrilinId)}%", source, table };

            return Transaction.Connection.ExecuteScalar<long?>(query, param, Transaction);
        }

        /// <summary>
        /// Same filter as FindOpenBatch, but returns the whole row, or null when none matches.
        /// </summary>
        public Batch GetOpenBatch(int company, BatchMonth month, string batchVelrilinId, string source, string table)
        {
            var query = $@"SELECT *
                FROM HQBC WITH (NOLOCK) 
                WHERE 
                    Co = @company AND
                    Mth = @month AND
                    Source = @source AND
                    TableName = @table AND
                    (InUseBy IS null OR InUseBy = SUSER_SNAME()) AND
                    Status = 0 AND
                    Notes LIKE @batchVelrilinId";

            // The month goes as text through BatchMonth's explicit string conversion.
            var param = new { company, month = (string)month, batchVelrilinId = $"%{NoteTmpl(batchVelrilinId)}%", source, table };

            return Transaction.Connection.QueryFirstOrDefault<Batch>(query, param, Transaction);
        }

        /// <summary>
        /// Refuses a missing batch, one held by another login, or one not in Open, Validated or
        /// ValidationWarnings; otherwise it takes the lock and posts.
        /// </summary>
        public async Task<PostBatchResult> PostBatchAsync(int company, BatchMonth batchMonth, int batchId)
        {
            var batch = await GetBatchInternalAsync(company, batchMonth, batchId, Transaction.Connection, Transaction);

            if (batch == null)
                return new PostBatchResult(BatchMessages.BatchNotFound);
            if (IsBatchInUse(batch))
                return new PostBatchResult(BatchMessages.BatchIsInUse);
            if (!IsBatchInStatus(batch, new[] { BatchStatus.Open, BatchStatus.Validated, BatchStatus.ValidationWarnings }))
                return new PostBatchResult($"Batch must be in a status of Open, Validated, or Validated With Warnings in order to post. Current status: {(BatchStatus)batch.Status}");

            var keyId = batch.KeyId;

            // The lock is set by KeyID with no condition; the in-use check above is what keeps out
            // a batch held by another login.
            await LockBatchAsync(keyId, Transaction);

            return await PostBatchAsyncInternal(company, batchMonth, batchId, keyId, Transaction.Connection, Transaction);
        }

        /// <summary>
        /// True when the batch must be refused: any status but Open or Validated (so
        /// ValidationWarnings too), or a holder other than the current login. Example: status
        /// Validated with InUseBy null gives false, so the batch may proceed.
        /// </summary>
        private bool IsBatchInUseAndOpen(Batch batch)
            => (batch.Status != (int)BatchStatus.Open && batch.Status != (int)BatchStatus.Validated) ||
                (batch.InUseBy != null && batch.InUseBy != batch.CurrentUser);

        /// <summary>
        /// A null holder counts as free; CurrentUser comes from SUSER_SNAME() in the batch query.
        /// </summary>
        private bool IsBatchInUse(Batch batch) => batch.InUseBy != null && batch.InUseBy != batch.CurrentUser;
        /// <summary>
        /// The status integer is cast to the enum and looked up in the allowed list.
        /// </summary>
        private bool IsBatchInStatus(Batch batch, BatchStatus[] validStatus) => validStatus.Contains((BatchStatus)batch.Status);

        /// <summary>
        /// Reads one batch by company, month and batch id, with the current login attached as
        /// CurrentUser. The result is null when no row matches, and QuerySingleOrDefault throws if
        /// more than one does.
        /// </summary>
        private static async Task<Batch> GetBatchInternalAsync(int company, DateTime batchMonth, int batchId, IDbConnection conn, IDbTransaction trans)
        {
            return await conn.QuerySingleOrDefaultAsync<Batch>
                ($@"SELECT *, SUSER_SNAME() AS CurrentUser FROM HQBC WITH (NOLOCK) WHERE Co = @company AND Mth = @batchMonth AND BatchId = @batchId",
                new { company, batchMonth, batchId }, trans);
        }

        /// <summary>
        /// Same read keyed by KeyID; it is static and public, so it needs only a transaction.
        /// </summary>
        public static async Task<Batch> GetBatchInternalAsync(long keyId, IDbTransaction trans)
        {
            return await trans.Connection.QuerySingleOrDefaultAsync<Batch>
                ($@"SELECT *, SUSER_SNAME() AS CurrentUser FROM HQBC WITH (NOLOCK) WHERE KeyID = @keyId",
                new { keyId }, trans);
        }

        /// <summary>
        /// Unlike the company/month overload, this one refuses ValidationWarnings, because
        /// IsBatchInUseAndOpen allows only Open and Validated.
        /// </summary>
        public async Task<PostBatchResult> PostBatchAsync(long keyId)
        {
            var createdBatch = await GetBatchInternalAsync(keyId, Transaction);

            if (createdBatch == null)
                return new PostBatchResult(BatchMessages.BatchNotFound);
            if (IsBatchInUseAndOpen(createdBatch))
                return new PostBatchResult(string.Format(BatchMessages.BatchIsInUse, createdBatch.InUseBy));

            await LockBatchAsync(keyId, Transaction);

            // Company, month and batch id for the post come from the row just read.
            return await PostBatchAsyncInternal(createdBatch.Co, createdBatch.Mth, createdBatch.BatchId, createdBatch.KeyId, Transaction.Connection, Transaction);
        }

        /// <summary>
        /// companyName is the name of the company parameter of the validation procedure; it is
        /// passed through unchanged.
        /// </summary>
        public async Task<ValidateBatchResult> ValidateBatchAsync(int company, BatchMonth batchMonth, int batchId, string companyName = "co")
        {
            var batch = await GetBatchInternalAsync(company, batchMonth, batchId, Transaction.Connection, Transaction);
            return await ValidateBatchAsyncInternal(batch, Transaction.Connection, Transaction, companyName);
        }

        public async Task<ValidateBatchResult> ValidateBatchAsync(long keyId, string companyName = "co")
        {
            var batch = await GetBatchInternalAsync(keyId, Transaction);
            return await ValidateBatchAsyncInternal(batch, Transaction.Connection, Transaction, companyName);
        }

        /// <summary>
        /// Writes the current login into InUseBy with no status or holder condition; callers do the
        /// checks first.
        /// </summary>
        private Task LockBatchAsync(long keyId, IDbTransaction trans)
        {
            var query = "UPDATE HQBC SET InUseBy = SUSER_SNAME() WHERE KeyID = @keyId";
            return trans.Connection.ExecuteAsync(query, new { keyId }, trans);
        }

        /// <summary>
        /// Same unconditional lock, keyed by company, month and batch id.
        /// </summary>
        private Task LockBatchAsync(int company, DateTime batchMonth, int batchId, IDbTransaction trans)
        {
            var query = @"UPDATE HQBC SET InUseBy = SUSER_SNAME() WHERE Co = @company 
            AND Mth = @batchMonth
            AND BatchId = @batchId";
            return trans.Connection.ExecuteAsync(query, new { company, batchMonth, batchId }, trans);
        }

        /// <summary>
        /// Calls bsp{TableName}Post, then polls the row status once a second until it reaches
        /// UpdateSuccessful, Canceled or ValidationErrors; only the first is a success.
        /// </summary>
        private async Task<PostBatchResult> PostBatchAsyncInternal(int company, BatchMonth batchMonth, int batchId, long keyId, IDbConnection conn, IDbTransaction trans)
        {
            // Example: a TableName of XY gives bspXYPost.
            var procName = "bsp" + TableName + "Post";

            var postBatchParams = await GetPostBatchParametersAsync(procName, company, batchMonth, batchId, trans);

            // The post date is added here in UTC, after the parameter set is built.
            postBatchParams.Add("@dateposted", DateTime.UtcNow);

            await conn.ExecuteAsync(procName, postBatchParams, trans, commandType: CommandType.StoredProcedure, commandTimeout: SQL_TIMEOUT);

            var rcode = postBatchParams.Get<int>("@rcode");

            // Only a return value of 1 counts as a refusal; its @errmsg is returned and the lock
            // is left as it is.
            if (rcode == 1)
                return new PostBatchResult(postBatchParams.Get<string>("@errmsg"));

            var status = GetBatchStatus(company, batchMonth, batchId, conn, trans);

            // The loop has no count limit; it ends only when the status reaches one of the three
            // exit values.
            while (status != BatchStatus.UpdateSuccessful)
            {
                if (status == BatchStatus.Canceled)
                    return new PostBatchResult($"Batch {batchId} was unexpectedly canceled by a Viewpoint User during posting.");

                if (status == BatchStatus.ValidationErrors)
                {
                    var errors = GetBatchErrors(company, batchMonth, batchId, conn, trans);
                    var error = $"Batch {batchId} was posted unsuccessfully and will be reversed. Errors:" + Environment.NewLine + string.Join(Environment.NewLine, errors);

                    // A post that ended in ValidationErrors is reset to status 0 with no holder
                    // before the errors are returned.
                    await OpenBatchAndRemoveInUseByLock(company, batchMonth, batchId, conn, trans);

                    return new PostBatchResult(error);
                }

                await Task.Delay(1000);

                status = GetBatchStatus(company, batchMonth, batchId, conn, trans);
            }

            // A success result carries the batch id, the final status and the KeyID.
            return new PostBatchResult(batchId, status, keyId);
        }

        /// <summary>
        /// Checks the batch, locks it, runs bsp{TableName}Val and polls once a second until the
        /// status is Validated or ValidationWarnings.
        /// </summary>
        private async Task<ValidateBatchResult> ValidateBatchAsyncInternal(Batch batch, IDbConnection conn, IDbTransaction trans, string companyName = "co")
        {
            if (batch == null)
                return new ValidateBatchResult(BatchMessages.BatchNotFound);

            if (IsBatchInUseAndOpen(batch))
                return new ValidateBatchResult(string.Format(BatchMessages.BatchIsInUse, batch.InUseBy));

            await LockBatchAsync(batch.Co, batch.Mth, batch.BatchId, trans);

            var procName = "bsp" + TableName + "Val";

            var validateBatchParams = await GetValidateParametersAsync(procName, batch.Co, batch.Mth, batch.BatchId, trans, companyName);

            await conn.ExecuteAsync(procName, validateBatchParams, trans, commandType: CommandType.StoredProcedure, commandTimeout: SQL_TIMEOUT);

            var rcode = validateBatchParams.Get<int>("@rcode");
            // The status is read right after the call, before the return value is checked.
            var status = GetBatchStatus(batch.Co, batch.Mth, batch.BatchId, conn, trans);

            // A return value of 1 reopens and unlocks the batch before @errmsg is reported;
            // posting does not do this.
            if (rcode == 1)
            {
                await OpenBatchAndRemoveInUseByLock(batch.Co, batch.Mth, batch.BatchId, conn, trans);
                return new ValidateBatchResult(validateBatchParams.Get<string>("@errmsg"));
            }

            // Either validated state ends the loop as a success, while Canceled and
            // ValidationErrors end it as a failure.
            while (status != BatchStatus.Validated && status != BatchStatus.ValidationWarnings)
            {
                if (status == BatchStatus.Canceled)
                    return new ValidateBatchResult($"Batch {batch.BatchId} was unexpectedly canceled by a Viewpoint User during validation.");

                if (status == BatchStatus.ValidationErrors)
                {
                    var errors = GetBatchErrors(batch.Co, batch.Mth, batch.BatchId, conn, trans);
                    var error = $"Batch {batch.BatchId} was validated unsuccessfully and will be reversed. Errors:" + Environment.NewLine + string.Join(Environment.NewLine, errors);

                    await OpenBatchAndRemoveInUseByLock(batch.Co, batch.Mth, batch.BatchId, conn, trans);

                    return new ValidateBatchResult(error);
                }

                await Task.Delay(1000);

                status = GetBatchStatus(batch.Co, batch.Mth, batch.BatchId, conn, trans);
            }

            // An empty result marks success.
            return new ValidateBatchResult();
        }

        public async Task<UnlockBatchResult> UnlockBatchAsync(int company, BatchMonth batchMonth, int batchId)
        {
            var batch = await GetBatchInternalAsync(company, batchMonth, batchId, Transaction.Connection, Transaction);

            if (batch == null)
                return new UnlockBatchResult(false, BatchMessages.BatchNotFound);

            // The company/month/batch overload refuses when the lock is not held by the current
            // login, including when the batch has no lock at all (null vs. login). The keyId
            // overload instead unlocks a batch that is open and not held by another login, lock
            // or no lock.
            var (isValid, value) = CanUnlock(batch);
            if (!isValid)
                return new UnlockBatchResult(false, value);
            
            // Unlocking also resets the status to 0, so a Validated batch goes back to open.
            await OpenBatchAndRemoveInUseByLock(batch.Co, batch.Mth, batch.BatchId, Transaction.Connection, Transaction);

            return new UnlockBatchResult(true, null);
        }

        public async Task<UnlockBatchResult> UnlockBatchAsync(long keyId)
        {
            var batch = await GetBatchInternalAsync(keyId, Transaction);

            if (batch == null)
                return new UnlockBatchResult(false, BatchMessages.BatchNotFound);

            // A batch in another status than open (or validated), or held by another login, is
            // refused and left as it is.
            if (IsBatchInUseAndOpen(batch))
                return new UnlockBatchResult(false, string.Format(BatchMessages.BatchIsInUse, batch.InUseBy));

            await OpenBatchAndRemoveInUseByLock(batch.Co, batch.Mth, batch.BatchId, Transaction.Connection, Transaction);

            return new UnlockBatchResult(true, null);
        }

        /// <summary>
        /// Returns whether the unlock may go ahead and, if not, why. The holder check runs first,
        /// so a batch held by someone else is reported as locked whatever its status.
        /// </summary>
        private (bool, string) CanUnlock(Batch batch)
        {
            if (batch.InUseBy != batch.CurrentUser)
                return (false, "Batch already locked by other user");
            if (!(batch.Status == (int) BatchStatus.Open || batch.Status == (int) BatchStatus.Validated))
                return (false, $"Batch is '{BatchStatusHelper.ToStr(batch.Status)}'");
            return (true, string.Empty);
        }
        /// <summary>
        /// Clears InUseBy and sets status 0 for the matching row; this reset follows failed
        /// validation or posting and serves both unlocks.
        /// </summary>
        private async Task OpenBatchAndRemoveInUseByLock(int company, DateTime batchMonth, int batchId, IDbConnection conn, IDbTransaction trans)
        {
            var query = @"UPDATE HQBC SET InUseBy = null, Status = 0 WHERE Co = @company 
                    AND Mth = @batchMonth
                    AND BatchId = @batchId";
            await conn.ExecuteAsync(query, new { company, batchMonth, batchId }, trans);
        }

        /// <summary>
        /// KeyID form of the same reset, used right after a batch is inserted.
        /// </summary>
        private async Task OpenBatchAndRemoveInUseByLock(long keyId, IDbConnection conn, IDbTransaction trans)
        {
            var query = @"UPDATE HQBC SET InUseBy = null, Status = 0 WHERE KeyID = @keyId";
            await conn.ExecuteAsync(query, new { keyId }, trans);
        }

        /// <summary>
        /// Reads every error line recorded for the batch in bHQBE; an empty array gives a message
        /// with only its header line.
        /// </summary>
        private string[] GetBatchErrors(int company, DateTime batchMonth, int batchId, IDbConnection conn, IDbTransaction trans)
        {
            var query = @"SELECT ErrorText
            FROM[bHQBE] WITH(NOLOCK)
            WHERE Co = @company
            AND Mth = @batchMonth
            AND BatchId = @batchId";
            return conn.Query<string>(query, new { company, batchMonth, batchId }, trans, buffered: true).ToArray();
        }

        private async Task<(bool Ok, string Msg)> CheckBatchMonthWithinOpenAccountingPeriods(int company, DateTime mth, string source, IDbConnection conn, IDbTransaction trans)
        {
            var parameters = new DynamicParameters(new { company, mth, source });
            parameters.Add("@msg", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@RETURN_VALUE", null, dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            await conn.ExecuteAsync("bspHQBatchMonthVal", parameters, trans, commandType: CommandType.StoredProcedure, commandTimeout: SQL_TIMEOUT);

            int rcode = parameters.Get<int>("@RETURN_VALUE");
            string msg = parameters.Get<string>("@msg");

            return ((rcode == 0), msg);
        }

        private async Task<DynamicParameters> GetPostBatchParametersAsync(string procName, int company, DateTime batchMonth, int batchId, IDbTransaction trans)
        {
            var parameterNames = await trans.Connection.QueryAsync<string>("SELECT PARAMETER_NAME FROM INFORMATION_SCHEMA.PARAMETERS WITH (NOLOCK) WHERE SPECIFIC_NAME=@procName",
                    new { procName }, trans);

            var parameters = new DynamicParameters(new { company, batchMonth, batchId });

            // Case is ignored when matching the name; a procedure that is not found yields no
            // names, so no @source is sent.
            if (parameterNames.Contains("@source", StringComparer.OrdinalIgnoreCase))
                parameters.Add("@source", Source);

            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            return parameters;
        }

        /// <summary>
        /// Same as the post parameter set, except that the company value goes under the name
        /// supplied by the caller.
        /// </summary>
        private async Task<DynamicParameters> GetValidateParametersAsync(string procName, int company, DateTime batchMonth, int batchId, IDbTransaction trans, string companyName = "co")
        {
            var parameterNames = await trans.Connection.QueryAsync<string>("SELECT PARAMETER_NAME FROM INFORMATION_SCHEMA.PARAMETERS WITH (NOLOCK) WHERE SPECIFIC_NAME=@procName",
                    new { procName }, trans);

            var parameters = new DynamicParameters(new { batchMonth, batchId });
            // Example: with the default, the company value is sent as co.
            parameters.Add(companyName, company);

            if (parameterNames.Contains("@source", StringComparer.OrdinalIgnoreCase))
                parameters.Add("@source", Source);

            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            return parameters;
        }

        /// <summary>
        /// Builds the bspHQBCInsert inputs: the summary and restrict flags are fixed at N, and
        /// PrGroup and PrEndDate are null when no options are given.
        /// </summary>
        private DynamicParameters GetInsertBatchParameters(int company, DateTime batchMonth, CreateBatchOptions createBatch)
        {
            var parameters = new DynamicParameters(new
            {
                company,
                batchMonth = new DateTime(batchMonth.Year, batchMonth.Month, 1),
                source = Source,
                tableName = TableName,
                isSummaryOrDetail = "N",
                restrictSummaryFlag = "N",
                prGroup = createBatch?.PrGroup,
                prEndDate = createBatch?.PrEndDate
            });
            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            return parameters;
        }

        /// <summary>
        /// Reads the status column fresh on each call; when no row matches, ExecuteScalar returns
        /// the enum's default value.
        /// </summary>
        private BatchStatus GetBatchStatus(int company, DateTime batchMonth, int batchNumber, IDbConnection conn, IDbTransaction trans)
        {
            return conn.ExecuteScalar<BatchStatus>($"SELECT [Status] \r\nFROM [HQBC] WITH (NOLOCK) \r\nWHERE Co = @company \r\nAND Mth = @batchMonth\r\nAND BatchId = @batchNumber", new { batchMonth, company, batchNumber }, trans);
        }

        /// <summary>
        /// Returns the login name of the connection, the same value the SQL writes into InUseBy.
        /// </summary>
        public string GetCurrentDBUser(IDbConnection conn, IDbTransaction trans)
            => conn.ExecuteScalar<string>("SELECT SUSER_SNAME()", null, trans);

        /// <summary>
        /// Both lock overloads read the batch, then leave every check to LockBatchInternalAsync.
        /// </summary>
        public async Task<LockBatchResult> LockBatchAsync(int company, BatchMonth batchMonth, int batchId)
        {
            var batch = await GetBatchInternalAsync(company, batchMonth, batchId, Transaction.Connection, Transaction);
            return await LockBatchInternalAsync(batch, Transaction.Connection, Transaction);
        }

        public async Task<LockBatchResult> LockBatchAsync(long keyId)
        {
            var batch = await GetBatchInternalAsync(keyId, Transaction);
            return await LockBatchInternalAsync(batch, Transaction.Connection, Transaction);
        }

        /// <summary>
        /// Returns the holder of the batch, or null when it is free or not found.
        /// </summary>
        public async Task<string> GetInUseBy(int organizationId, DateTime mth, int batchId)
        {
            const string query = @"SELECT InUseBy from HQBC (NOLOCK) WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId";
            return await Transaction.Connection.QueryFirstOrDefaultAsync<string>(query, new
            {
                Co = organizationId,
                Mth = mth,
                BatchId = batchId,
            }, Transaction);
        }

        /// <summary>
        /// Clears only InUseBy, leaving the status alone, with no check of who holds the lock.
        /// Success means exactly one row changed, so a missing batch gives false with no message;
        /// any exception becomes a false result carrying its message.
        /// </summary>
        public async Task<LockBatchResult> SimpleUnlockBatchAsync(int co, DateTime mth, int batchId)
        {
            const string query = @"UPDATE HQBC SET InUseBy = null WHERE Co = @Co AND Mth = @Mth and BatchId = @BatchId";
            try
            {
                var count = await Transaction.Connection.ExecuteAsync(query, new
                {
                    Co = co,
                    Mth = mth,
                    BatchId = batchId
                }, Transaction);

                return new LockBatchResult(count == 1, null);

            }
            catch (Exception e)
            {
                return new LockBatchResult(false, e.Message);
            }

        }

        /// <summary>
        /// Only an Open batch can be locked; a status value outside the enum is reported as
        /// 'undefined'.
        /// </summary>
        private async Task<LockBatchResult> LockBatchInternalAsync(Batch batch, IDbConnection conn, IDbTransaction trans)
        {
            if (batch == null)
                return new LockBatchResult(false, BatchMessages.BatchNotFound);


            if (batch.Status != (int) BatchStatus.Open)
            {
                var batchStatus = "undefined";
                if (Enum.IsDefined(typeof(BatchStatus), batch.Status))
                {
                    batchStatus = Enum.GetName(typeof(BatchStatus), batch.Status);
                }
                return new LockBatchResult(false, $"Batch can only be locked if it is in an Open status. This batch's current status is '{batchStatus}'");
            }

            // The current login is read with its own query and compared with the holder below.
            var currentUser = GetCurrentDBUser(conn, trans);

            // The update repeats the status 0 and null InUseBy guards, so a batch the current
            // login already holds is reported as locked without being written. A batch locked by
            // someone else between the read and the update changes no row and is reported as a
            // failure.
            if (batch.Status == (int) BatchStatus.Open && batch.InUseBy != null && batch.InUseBy != currentUser)
                return new LockBatchResult(false,
                    $"Batch can only be locked if it is not locked by another user. This batch is currently locked by '{batch.InUseBy}'");

            var query = @"UPDATE HQBC 
                  SET InUseBy = SUSER_SNAME() 
                  WHERE Co = @company 
                    AND KeyID = @KeyId
                    AND Status = 0 
                    AND InUseBy is null";

            var affected = await conn.ExecuteAsync(query, new { batch.KeyId, company = batch.Co }, trans);
            if (affected == 0 && batch.InUseBy is null)
                return new LockBatchResult(false, "Batch could not be locked because it was changed by another session.");

            return new LockBatchResult(true, null);
        }

        /// <summary>
        /// Marker text shared by the note that UpsertBatchAsync writes and the LIKE searches in
        /// FindOpenBatch and GetOpenBatch; all three must produce the same string for a lookup to
        /// match.
        /// </summary>
        private static string NoteTmpl(string velrilinBatchId)
        {
            return $"Velrilin Batch ID: {velrilinBatchId}";
        }

    }
}
