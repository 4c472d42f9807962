/*
 * Runs a queued remove action that deletes one batch entry header in a transaction. The input's
 * key filters are resolved to the entry's Co, BatchId, Mth and KeyID, and the batch status is
 * checked and the batch marked in use. The BeforeDeleteHeaderRegister hook then runs, RemoveHeader
 * deletes the row, and the in-use flag is cleared before commit. Unlike the add and change
 * handlers, these lock steps have no skip option. After commit, a delete cache change keyed by the
 * header KeyID is added to the same dictionary the hook can fill.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ActionProcessorUtil;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1
{
    public abstract class BatchEntryRemoveHandlerBase : BatchEntryActionHandlerBase
    {
        protected BatchEntryRemoveHandlerBase(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, PriviNia.Core.IOrganizationContext organizationContext,
                                                string batchEntryTableName, string cacheChangesEndpoint,
                                                string batchEntryFormName = "", List<string> excludedProperties = null)
            : base(systemConfig, logger, organizationContext, batchEntryTableName, cacheChangesEndpoint, batchEntryFormName, excludedProperties)
        {
        }

        /// <summary>
        /// Set from the input on each action and kept protected so that RemoveHeader overrides and
        /// the hook can read the resolved keys.
        /// </summary>
        protected BatchEntryKeyFilter KeyFilters { get; set; }
        protected BatchEntryKeyDetails KeyDetails { get; set; }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var batchEntryObject = JObject.Parse(actionInstance.InputJson);

            Dictionary<string, List<CacheChange>> cacheChanges = new Dictionary<string, List<CacheChange>>();

            try
            {
                using var conn = GetOpenConnection();

                using var transaction = conn.BeginTransaction();

                KeyFilters = GetFiltersFromInput(batchEntryObject);
                KeyDetails = GetKeysFromFilter(KeyFilters, transaction);

                if (KeyDetails == null) return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");

                _BatchEntryConfig.Co = KeyDetails.Co;
                _BatchEntryConfig.BatchId = KeyDetails.BatchId;
                _BatchEntryConfig.Mth = (ActionProcessor.BatchOperations.BatchMonth)KeyDetails.Mth;

                var batchStatus = CheckCurrentBatchStatus(transaction);
                if (!batchStatus.Success) return ActionFailed(transaction, batchStatus.Errors, "Unexpected Error");

                

                SetBatchInUse(transaction);

                await BeforeDeleteHeaderRegister(transaction, KeyFilters, cacheChanges);

                // A delete that affects no rows is reported with the "Not Found" status.
                if (!RemoveHeader(KeyDetails.KeyID, transaction)) return ActionFailed(transaction, "No effected rows were returned from the delete action. The Viewpoint user may not have permissions to remove records from Viewpoint.", "", "Not Found");

                //Clear InUse flags 
                ClearBatchInUse(transaction);

                transaction.Commit();              

                // Dictionary.Add throws if the hook already added an entry under the same
                // endpoint; this happens after commit and is reported through the general catch.
                AddCacheChangesToDict(ref cacheChanges, _BatchEntryConfig.CacheChangesEndpoint, $"keyid/{KeyDetails.KeyID}");

                return QueuedActionHandlerOutcome.Successful(new { success = true }, cacheChanges);
            }

            catch (InvalidOperationException e)
            {
                // Any InvalidOperationException raised in the try, whatever its source, is
                // reported as "Not Found".
                Logger.Warn(e.Message, e);
                return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
            }
            catch (Exception e)
            {
                Logger.Warn(e.Message, e);
                // Other failures put the exception message in ErrorCode and the stack trace in
                // ErrorMessage.
                return QueuedActionHandlerOutcome.Failed(new { Errors = new[] { new { ErrorCode = e.Message, ErrorMessage = e.StackTrace } } });
            }

        }

        protected virtual Task BeforeDeleteHeaderRegister(SqlTransaction transaction, BatchEntryKeyFilter keyFilters, Dictionary<string, List<CacheChange>> cacheChanges)
        {
            // The completed Task<Task> is itself a Task, so awaiting it returns at once. Overrides
            // can add entries to cacheChanges, and those are returned along with the header's
            // delete entry.
            return Task.FromResult(Task.CompletedTask);
        }

        protected void AddCacheChangesToDict(ref Dictionary<string, List<CacheChange>> cacheChanges, string endpoint, string key)
        {
            // Each call adds one delete operation for the given key under the endpoint.
            cacheChanges.Add(endpoint, new List<CacheChange>(1)
            {
                new CacheChange {
                        Key = key,
                        Operation = "delete"
                    }
             });
        }

        // Normally override RemoveHeader method in order to remove child records associated with the header, otherwise leave default behavior.
        // If override necessary suggested behavior is to attempt to remove child records first then call base method.
        protected virtual bool RemoveHeader(long headerKeyId, IDbTransaction transaction)
        {
            // The table name comes from configuration and goes into the SQL text, while KeyID is a
            // parameter; the method returns true when Dapper's Execute reports at least one
            // affected row.
            var cmd = $"DELETE FROM {_BatchEntryConfig.TableName} WHERE KeyID = @headerKeyId";
            return transaction.Connection.Execute(cmd, new { headerKeyId }, transaction) > 0;
        }
    }

}
