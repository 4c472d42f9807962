/*
 * Takes and releases the in-use mark on batch rows in the HQBC table, where a lock is the InUseBy
 * column holding the database login returned by SUSER_SNAME(). Every query is scoped to the Source
 * and TableName given at construction. Lock and Unlock first read the current holder through
 * BatchOperations; LockBatchAsync or UnlockBatchAsync then re-read the batch row, check its status
 * and owner, and run the UPDATE. All statements run on the caller's transaction, so nothing
 * persists until the caller commits.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using System;
using System.Threading.Tasks;
using System.Data;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    /// <summary>
    /// Thrown by Lock and Unlock when another login holds the batch or when the lock or unlock step
    /// reports failure.
    /// </summary>
    public class LockException : Exception
    {
        public LockException(string message) : base(message) { }
    }
    public class Locker
    {
        /// <summary>
        /// Compared against the Source and TableName columns in every query and passed to each
        /// BatchOperations instance.
        /// </summary>
        private readonly string Source;
        private readonly string Table;
        private readonly ViewpointSystemConfig SystemConfig;
        private readonly ILogger Logger;

        private const string GetCurrentUserQuery = "SELECT SUSER_SNAME()";

        /// <summary>
        /// Returns the batch row together with the session's login as CurrentUser, so CanUnlock can
        /// compare it with InUseBy without a second query.
        /// </summary>
        private const string GetBatchQuery = @"
SELECT *, SUSER_SNAME() AS CurrentUser
FROM HQBC
WHERE Co          = @company
    AND Mth       = @batchMonth
    AND BatchId   = @batchId
    AND Source    = @source
    AND TableName = @tableName
";

        /// <summary>
        /// Status and InUseBy are checked again inside the UPDATE, so a batch taken by someone else
        /// after the read is not overwritten; the caller checks the affected row count, so such a lost
        /// race reports failure.
        /// </summary>
        private const string LockBatchQuery = @"
UPDATE HQBC
SET InUseBy = SUSER_SNAME()
WHERE Co        = @company
    AND KeyID   = @KeyId
    AND Status  = 0
    AND InUseBy is null
    AND Source    = @source
    AND TableName = @tableName
";

        /// <summary>
        /// The SQL does not check InUseBy; UnlockBatchAsync runs it only after CanUnlock has
        /// confirmed the owner and status. It also resets Status to 0.
        /// </summary>
        private const string UnlockBatchQuery = @"
UPDATE HQBC
SET InUseBy = null, Status = 0
WHERE Co          = @company
    AND Mth       = @batchMonth
    AND BatchId   = @batchId
    AND Source    = @source
    AND TableName = @tableName
";

        public Locker(ViewpointSystemConfig systemConfig, ILogger logger, string source, string table)
        {
            this.SystemConfig = systemConfig;
            this.Logger = logger;
            this.Source = source;
            this.Table = table;
        }

        /// <summary>
        /// Any non-empty holder counts as locked, including the current login's own lock.
        /// </summary>
        public async Task<bool> IsLocked(LockInput input, IDbTransaction trans)
        {
            var batchOperations = new BatchOperations.BatchOperations(trans, Source, Table, Logger);

            var inUseBy = await batchOperations.GetInUseBy(input.Co, input.Mth, input.BatchId);

            return !string.IsNullOrEmpty(inUseBy);
        }

        public async Task<LockOutput> Lock(LockInput input, IDbTransaction trans)
        {
            var batchOperations = new BatchOperations.BatchOperations(trans, Source, Table, Logger);

            // Read synchronously, on the same connection and transaction.
            var currentUser = batchOperations.GetCurrentDBUser(trans.Connection, trans);

            var lockedBy = await batchOperations.GetInUseBy(input.Co, input.Mth, input.BatchId);

            // Another login holding the batch is an error rather than a false result.
            if (!string.IsNullOrEmpty(lockedBy) && lockedBy != currentUser)
            {
                var msg = $"'{this.Source}/{this.Table}' '{input.Mth}'-{input.BatchId} already locked by other user.";
                this.Logger.Warn(msg);
                throw new LockException(msg);
            }

            // Re-locking a batch this login already holds counts as success, with WasUnlocked
            // false to show that nothing changed.
            if (lockedBy == currentUser)
            {
                this.Logger.Warn($"'{this.Source}/{this.Table}' '{input.Mth}'-{input.BatchId} already locked by current user.");
                return new LockOutput
                {
                    Locked = true,
                    WasUnlocked = false
                };
            }

            // Reached only when lockedBy is null or empty; LockBatchAsync repeats its own checks
            // on a fresh read of the row.
            var lockBatchResult = await LockBatchAsync(trans, input.Co, input.Mth, input.BatchId);
            if (!lockBatchResult.Successful)
            {
                throw new LockException(lockBatchResult.ErrorMessage ?? "unkown error");
            }

            // Both flags come out true here: a failed lock has already thrown, and lockedBy is
            // known to be empty.
            return new LockOutput()
            {
                Locked = lockBatchResult.Successful,
                WasUnlocked = string.IsNullOrEmpty(lockedBy)
            };
        }

        public async Task<UnlockOutput> Unlock(LockInput input, IDbTransaction trans)
        {
            var batchOperations = new BatchOperations.BatchOperations(trans, Source, Table, Logger);

            var lockedBy = await batchOperations.GetInUseBy(input.Co, input.Mth, input.BatchId);
            // An unheld batch is reported as unlocked with WasLocked false, without reading its
            // status.
            if (string.IsNullOrEmpty(lockedBy))
            {
                this.Logger.Warn($"'{this.Source}/{this.Table}' already unlocked.");
                return new UnlockOutput()
                {
                    Unlocked = true,
                    WasLocked = false
                };
            }

            var unlockBatchResult = await UnlockBatchAsync(trans, input.Co, input.Mth, input.BatchId);
            if (!unlockBatchResult.Successful)
            {
                throw new LockException(unlockBatchResult.ErrorMessage ?? "unkown error");
            }

            // lockedBy is non-empty by here, so WasLocked is always true.
            return new UnlockOutput()
            {
                Unlocked = true,
                WasLocked = !string.IsNullOrEmpty(lockedBy)
            };
        }

        public async Task<LockBatchResult> LockBatchAsync(IDbTransaction trans, int co, DateTime mth, int batchId)
        {
            var batch = await trans.Connection.QuerySingleOrDefaultAsync<Batch>(GetBatchQuery, new { company = co, batchMonth = mth, batchId, source = this.Source, tableName = this.Table }, trans);

            if (batch is null)
            {
                return new LockBatchResult(false, $"Could not find batch {batchId}");
            }

            // A batch that is not BatchStatus.Open is refused, with its enum name in the message,
            // or "undefined" when the number matches no BatchStatus member.
            if (batch.Status != (int)BatchStatus.Open) // Only open batches can be locked.
            {
                var status = Enum.IsDefined(typeof(BatchStatus), batch.Status) ? Enum.GetName(typeof(BatchStatus), batch.Status) : "undefined";
                return new LockBatchResult(false, $"Batch can only be locked if it is in an Open status. This batch's current status is '{status}'");
            }

            // The login is read inside the same transaction, so the comparison with InUseBy uses
            // the identity that the UPDATE will write.
            var currentUser = await trans.Connection.ExecuteScalarAsync<string>(GetCurrentUserQuery, transaction: trans);
            if (batch.Status == (int)BatchStatus.Open && batch.InUseBy != null && batch.InUseBy != currentUser)
            {
                return new LockBatchResult(false, $"Batch can only be locked if it is not locked by another user. This batch is currently locked by '{batch.InUseBy}'");
            }

            var affected = await trans.Connection.ExecuteAsync(LockBatchQuery, new { KeyId = batch.KeyId, company = batch.Co, source = this.Source, tableName = this.Table }, trans);
            // Zero rows is a failure only if the batch looked free. When the read showed this
            // login as the holder, the UPDATE matches nothing because InUseBy is not null, yet the
            // call succeeds because the lock is already held.
            if (affected == 0 && batch.InUseBy is null)
            {
                return new LockBatchResult(false, "Batch could not be locked because it was changed by another session.");
            }
            return new LockBatchResult(true, null);
        }

        private async Task<UnlockBatchResult> UnlockBatchAsync(IDbTransaction trans, int co, DateTime mth, int batchId)
        {
            var batch = await trans.Connection.QuerySingleOrDefaultAsync<Batch>(GetBatchQuery, new { company = co, batchMonth = mth, batchId, source = this.Source, tableName = this.Table }, trans);

            if (batch is null)
            {
                return new UnlockBatchResult(false, $"Could not find batch {batchId}");
            }

            // CanUnlock rejects a batch held by a different login, and one whose status is neither
            // Open nor Validated.
            var (canUnlock, message) = CanUnlock(batch);
            if (!canUnlock)
            {
                return new UnlockBatchResult(false, message);
            }

            // The affected row count is not checked.
            await trans.Connection.ExecuteAsync(UnlockBatchQuery, new { company = co, batchMonth = mth, batchId, source = this.Source, tableName = this.Table }, trans);
            return new UnlockBatchResult(true, null);
        }

        /// <summary>
        /// Ownership is checked before status, so a batch held by another login reports that
        /// regardless of its status; on success the message is empty.
        /// </summary>
        private (bool, string) CanUnlock(Batch batch)
        {
            if (batch.InUseBy != batch.CurrentUser)
            {
                return (false, "Batch already locked by other user");
            }

            if (batch.Status != (int)BatchStatus.Open && batch.Status != (int)BatchStatus.Validated)
            {
                return (false, $"Batch is '{BatchStatusHelper.ToStr(batch.Status)}'");
            }

            return (true, string.Empty);
        }
    }
}
