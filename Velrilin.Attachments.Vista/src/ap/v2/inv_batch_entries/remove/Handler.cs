/*
 * Deletes one AP batch entry, header and lines, inside a single database transaction and reports
 * which cache entry to drop. The input is turned into key filters and then resolved to key
 * details. The handler locks the batch, removes the lines and then the header by KeyID, restores
 * the batch's earlier lock state and commits. Filters and details are kept in properties so the
 * cache key can still be built after the transaction block ends. Lock errors, lookup errors and
 * other errors each map to their own failure outcome.
 */
namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries.@remove
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Dapper;

    using GnetLogger;

    using PriviNia.Core;
    using PriviNia.Core.SystemInterface;

    using Newtonsoft.Json.Linq;

    using Velrilin.Attachments.Vista.ActionProcessor;
    using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations;
    using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
    using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
    using Velrilin.Attachments.Vista.ActionProcessor.Model;
    using Velrilin.Attachments.Vista.ConfigModels;
    using Velrilin.Core.InterfaceSystem;

    public class Handler : BatchEntryActionHandlerBase
    {
        /// <summary>
        /// Set from the input at the start of each request; used to build the cache key when the
        /// entry is not found.
        /// </summary>
        private BatchEntryKeyFilter _KeyFilters { get; set; }
        /// <summary>
        /// Holds the resolved Co, Mth, BatchId and KeyID, and is still read after the transaction
        /// is disposed to build the delete cache key.
        /// </summary>
        protected BatchEntryKeyDetails _KeyDetails { get; private set; }

        #region Invoice stuff
        private ApInvoiceEntryUtil _ApInvoiceEntryUtil { get; set; }





        #endregion

        /// <summary>
        /// Registers the APHB table, the inv_batch_entries cache endpoint and the APEntry form with
        /// the base class.
        /// </summary>
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "APHB", "ap/2/data/inv_batch_entries", "APEntry", null)
        {
            _ApInvoiceEntryUtil = new ApInvoiceEntryUtil();
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            var jData = JObject.Parse(actionInstance.InputJson);

            Dictionary<string, List<CacheChange>> cacheChanges = new Dictionary<string, List<CacheChange>>();

            try
            {
                using (var conn = GetOpenConnection())
                {
                    using (var transaction = conn.BeginTransaction())
                    {
                        this._KeyFilters = this.GetFiltersFromInput(jData);

                        this._KeyDetails = this.GetKeysFromFilter(this._KeyFilters, transaction);

                        // A missing entry counts as already removed. The request succeeds and
                        // still tells the cache to delete the entry, keyed as keyid/{KeyID} when a
                        // KeyID was given, for example keyid/42, and otherwise as
                        // natural/{Co}/{Mth}/{BatchId}/{BatchSeq}.
                        if (this._KeyDetails == null)
                        {
                            cacheChanges.Add(
                                _BatchEntryConfig.CacheChangesEndpoint,
                                new List<CacheChange>(1)
                                    {
                                        new CacheChange()
                                        {
                                            Key = this._KeyFilters.KeyID.HasValue
                                                      ? $"keyid/{this._KeyFilters.KeyID}"
                                                      : $"natural/{this._KeyFilters.Co}/{this._KeyFilters.Mth}/{this._KeyFilters.BatchId}/{this._KeyFilters.BatchSeq}",
                                            Operation = "delete",
                                        }
                                    });
                            return QueuedActionHandlerOutcome.Successful(new {Success = true}, cacheChanges);
                        }

                        // The batch config is pointed at the entry's own batch so the lock below
                        // covers the right company, month and batch.
                        this._BatchEntryConfig.Co = this._KeyDetails.Co;
                        this._BatchEntryConfig.BatchId = this._KeyDetails.BatchId;
                        this._BatchEntryConfig.Mth = (BatchMonth)this._KeyDetails.Mth;

                        var locker = new Locker(this.SystemConfig, this.Logger, "AP Entry", this._BatchEntryConfig.TableName);
                        var lockInput = new LockInput(
                            this._BatchEntryConfig.Co,
                            (DateTime)this._BatchEntryConfig.Mth,
                            this._BatchEntryConfig.BatchId);

                        // The lock state is read before locking so that a lock that was already
                        // held is left in place afterwards.
                        var wasInitiallyLocked = await locker.IsLocked(lockInput, transaction);

                        await locker.Lock(lockInput, transaction);

                        // Lines are removed before the header, both within the open transaction.
                        // If anything throws before Commit, disposing the uncommitted transaction
                        // rolls both deletes back.
                        this._ApInvoiceEntryUtil.RemoveLines(this._KeyDetails.KeyID, transaction);

                        var removed = this._ApInvoiceEntryUtil.RemoveHeader(this._KeyDetails.KeyID, transaction);

                        // When the header delete reports nothing removed, the action fails through
                        // ActionFailed with the transaction and Commit is never reached.
                        if (!removed)
                        {
                            return this.ActionFailed(
                                transaction,
                                "No records for provided key found in Vista DB",
                                "Not Found");
                        }

                        // Unlocks only when this handler created the lock; a batch that was locked
                        // beforehand stays locked.
                        if (!wasInitiallyLocked)
                        {
                            await locker.Unlock(lockInput, transaction);
                        }

                        transaction.Commit();
                    }
                }

                // Reached only after Commit; the cache key uses the KeyID resolved from the
                // database, for example keyid/42.
                cacheChanges.Add(
                    _BatchEntryConfig.CacheChangesEndpoint,
                    new List<CacheChange>(1)
                        {
                                new CacheChange()
                                    {
                                        Key = $"keyid/{_KeyDetails.KeyID}",
                                        Operation = "delete",
                                    }
                        });

                return QueuedActionHandlerOutcome.Successful(new { Success = true }, cacheChanges);
            }
            catch (LockException x)
            {
                // Lock errors are logged as errors and returned through ActionFailed without a
                // transaction, because the using blocks have already disposed it by this point.
                Logger.Error("Lock Error: " + x.Message);

                return this.ActionFailed(x.Message, "Unexpected Error");
            }
            catch (InvalidOperationException x)
            {
                // Any InvalidOperationException is reported with a fixed not-found text.
                Logger.Warn(x.Message, x);
                return QueuedActionHandlerOutcome.Failed(
                    new { Errors = new[] { new { Text = "Record Not found based on provided key." } } });
            }
            catch (System.Exception x)
            {
                // Other errors return both the message and the stack trace in the failure output.
                Logger.Warn(x.Message, x);
                return QueuedActionHandlerOutcome.Failed(new { Errors = new[] { new { x.Message, x.StackTrace } } });
            }
        }
    }
}
