/*
 * Removes one purchase order batch entry and reports the removed header's KeyID plus a cache
 * "delete" change. The steps run in this order: parse the input, check the company against the
 * configured list, lock the batch, find the header row in POHB, delete its POIB item rows, delete
 * the POHB header row, then commit. The lock is taken through a BatchOperations object that shares
 * the query transaction. Once the lock has been taken, the finally block releases it whether the
 * handler succeeds, fails or throws.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Core.InterfaceSystem;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler {
    public class RemovePurchaseOrderEntryActionHandler : ActionHandlerBase {
        public RemovePurchaseOrderEntryActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig,
            ILogger logger, IOrganizationContext organizationContext
        ) : base(systemConfig, logger, organizationContext) {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken) {
            // Set to true only after LockBatchAsync succeeds, so the finally block releases only a
            // lock that this call acquired.
            bool batchNeedsUnlocked = false;
            // Declared outside the try so the finally block can read Co, Mth and BatchId when it
            // unlocks.
            RemovePoBatchEntry poEntry = null;
            using (var connection = GetOpenConnection()) {
                using (var transaction = connection.BeginTransaction()) {
                    // Built on the same transaction that the lookup and delete queries use.
                    var batchOps = new BatchOperations.BatchOperations(transaction, "PO Entry", "POHB", Logger);

                    try {
                        // deserialize input json into po batch entry
                        poEntry = JObject.Parse(actionInstance.InputJson).ToObject<RemovePoBatchEntry>();

                        // validate that correct company
                        if (CompanyConfigSquashed.Companies.SingleOrDefault(s => s == poEntry.Co) == 0) {
                            // SingleOrDefault yields 0 when no configured company equals Co, and
                            // that 0 is the failure signal. The return happens before any lock is
                            // taken, so the finally block does nothing.
                            string failMessage = $"Cannot remove Po batch entry with company id {poEntry.Co} as company does not exist in Viewpoint.";
                            Logger.Error(failMessage);
                            return GetFailedOutcome(failMessage);
                        }

                        // apply batch lock
                        var lockBatchResult =
                            await batchOps.LockBatchAsync(poEntry.Co, (BatchMonth) poEntry.Mth, poEntry.BatchId);
                        // Every failed return from here on still passes through the finally block,
                        // which unlocks because this flag is now set.
                        if (lockBatchResult.Successful) {
                            batchNeedsUnlocked = true;
                        } else {
                            string failMessage = "Failed to apply batch lock. " + lockBatchResult.ErrorMessage;
                            Logger.Error(failMessage);
                            return GetFailedOutcome(failMessage);
                        }

                        // attempt to get po header key id referenced
                        var parameters = new {
                            company = poEntry.Co, batchMonth = poEntry.Mth, batchId = poEntry.BatchId,
                            batchSeq = poEntry.BatchSeq
                        };

                        // check if po header info exists
                        var poHeaderKeyId = await transaction.Connection.QuerySingleOrDefaultAsync<int?>(
                            @"SELECT KeyID FROM POHB WITH (NOLOCK) WHERE Co = @company AND Mth = @batchMonth AND BatchId = @batchId AND BatchSeq = @batchSeq",
                            parameters, transaction);

                        // QuerySingleOrDefaultAsync<int?> gives null when no POHB row matches all
                        // four keys, so nothing is deleted and the transaction is left
                        // uncommitted.
                        if (poHeaderKeyId == null) {
                            string failMessage = "Specified Po batch entry not found.";
                            Logger.Error(failMessage);
                            return GetFailedOutcome(failMessage);
                        }

                        // delete po item info
                        await transaction.Connection.ExecuteAsync(
                            "DELETE FROM POIB WHERE Co = @company AND Mth = @batchMonth AND BatchId = @batchId AND BatchSeq = @batchSeq",
                            parameters, transaction);

                        // delete po header info
                        await transaction.Connection.ExecuteAsync(
                            "DELETE FROM POHB WHERE Co = @company AND Mth = @batchMonth AND BatchId = @batchId AND BatchSeq = @batchSeq",
                            parameters, transaction);

                        // Commit comes only after both deletes. Any earlier return or exception
                        // leaves the deletes uncommitted.
                        transaction.Commit();
                        // poHeaderKeyId is known to be non-null here. It becomes both the returned
                        // KeyId and the cache entry to delete.
                        return QueuedActionHandlerOutcome.Successful(GetSuccessfulOutcome(poHeaderKeyId.Value), GetCacheChanges(actionInstance, poHeaderKeyId));
                    } catch (Exception ex) {
                        // Catches parse errors, lock errors and SQL errors alike and turns the
                        // exception message into a failed outcome.
                        Logger.Error(ex.Message, ex);
                        return GetFailedOutcome(ex.Message);
                    } finally {
                        // If JSON parsing failed, poEntry is null, but the flag is still false, so
                        // poEntry is never dereferenced here.
                        if (batchNeedsUnlocked) {
                            try {
                                var unLockBatchResult =
                                    await batchOps.UnlockBatchAsync(poEntry.Co, (BatchMonth) poEntry.Mth,
                                        poEntry.BatchId);
                                // An unlock failure is only logged. The outcome already chosen by
                                // the try or catch is returned unchanged.
                                if (!unLockBatchResult.Successful) {
                                    string failMessage = "Failed to remove batch lock. " + unLockBatchResult.ErrorMessage;
                                    Logger.Error(failMessage);
                                }
                            } catch (Exception ex) {
                                // Exceptions thrown while unlocking are swallowed so they cannot
                                // replace the outcome being returned.
                                Logger.Error("Exception remove batch lock.", ex);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Success payload carrying only the removed header's KeyID.
        /// </summary>
        private object GetSuccessfulOutcome(int keyId) {
            return new {KeyId = keyId};
        }
        
        /// <summary>
        /// Wraps the message in an anonymous object so that every failure path returns the same
        /// shape.
        /// </summary>
        private QueuedActionHandlerOutcome GetFailedOutcome(string message) {
            return QueuedActionHandlerOutcome.Failed(new {Message = message});
        }
        
        private object GetCacheChanges(ActionInstance actionInstance, int? keyId) {
            // For KeyId 42, uriPart becomes "keyid/42".
            var changes = new[] {new {updateType = "delete", uriPart = $"{"keyid"}/{keyId}"}};
            // The cache key comes from the action's data object, e.g. Code "C", Version "2" and
            // UrlPart "u" give "C/2/data/u".
            var dataObjectCacheKey =
                $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";
            return new System.Collections.Generic.Dictionary<string, object>
                {{dataObjectCacheKey, JArray.FromObject(changes)}};
        }
    }
}
