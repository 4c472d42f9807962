/*
 * Runs a queued change action against an existing batch entry in one transaction. The input
 * becomes key filters, which are resolved in the database to the entry's Co, BatchId, Mth and
 * KeyID; these fill _BatchEntryConfig before any hook runs. Unless skipOldLockLogic is set, the
 * batch status is checked and the batch marked in use right away, and the flag is cleared just
 * before commit. The form is then loaded by KeyID, passed through BeforeBatchEntryAction, saved
 * and followed by AfterBatchEntryAction, and each failure ends the action. Cache changes for the
 * saved KeyID are read after commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ActionProcessorUtil;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1
{
    public abstract class BatchEntryChangeHandlerBase : BatchEntryActionHandlerBase
    {
        private readonly bool SkipOldLockLogic;
        public BatchEntryChangeHandlerBase(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, PriviNia.Core.IOrganizationContext organizationContext,
                                                string batchEntryTableName, string cacheChangesEndpoint,
                                                string batchEntryFormName = "", List<string> excludedProperties = null, bool skipOldLockLogic = false)
            : base(systemConfig, logger, organizationContext, batchEntryTableName, cacheChangesEndpoint, batchEntryFormName, excludedProperties) 
        {
            SkipOldLockLogic = skipOldLockLogic;
        }

        private BatchEntryKeyFilter _KeyFilters { get; set; }
        /// <summary>
        /// Resolved keys of the entry being changed, readable by subclasses so the hooks can use
        /// them; reassigned at the start of each action.
        /// </summary>
        protected BatchEntryKeyDetails _KeyDetails { get; private set; }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var batchEntryObject = JObject.Parse(actionInstance.InputJson);

            try
            {
                using var conn = GetOpenConnection();

                using var transaction = conn.BeginTransaction();

                _KeyFilters = GetFiltersFromInput(batchEntryObject);
                _KeyDetails = GetKeysFromFilter(_KeyFilters, transaction);

                // When no entry matches, the action ends with the "Not Found" status before any
                // batch status check or in-use flag.
                if (_KeyDetails == null) return ActionFailed(transaction, "No records for provided key found in Vista DB", "", "Not Found");

                _BatchEntryConfig.Co = _KeyDetails.Co;
                _BatchEntryConfig.BatchId = _KeyDetails.BatchId;
                _BatchEntryConfig.Mth = (ActionProcessor.BatchOperations.BatchMonth)_KeyDetails.Mth;

                if (!SkipOldLockLogic)
                {
                    var batchStatus = CheckCurrentBatchStatus(transaction);
                    if (!batchStatus.Success) return ActionFailed(transaction, batchStatus.Errors, "Unexpected Error");

                    SetBatchInUse(transaction);
                }
                

                var busEventReturnBeforeFormLoad = await BeforeFormLoad(_BatchEntryConfig, batchEntryObject, transaction);
                if (!busEventReturnBeforeFormLoad.Success) return ActionFailed(transaction, busEventReturnBeforeFormLoad.Errors, "Unexpected Error");

                var form = GetBatchEntryForm(transaction);
                if (form == null) return ActionFailed(transaction, "Could not Load Form. Form name must be provided in constructor or GetBatchEntryForm should be overriden.", "",  "Unexpected Error");

                var (loadSuccess, loadError) = form.Load(_KeyDetails.KeyID, transaction);
                if(!loadSuccess) return ActionFailed(transaction, loadError, "",  "Unexpected Error");

                // Nothing in this method copies batchEntryObject into the loaded form; input
                // values reach it only through hooks that receive both, such as this one.
                var busEventReturnBeforeBatchEntry = await BeforeBatchEntryAction(_BatchEntryConfig, batchEntryObject, form, transaction);
                if (!busEventReturnBeforeBatchEntry.Success) return ActionFailed(transaction, busEventReturnBeforeBatchEntry.Errors, "Unexpected Error");

                // Unlike the add handler, Save is called here without a validation override
                // argument.
                var batchEntrySaveResult = form.Save(transaction);
                if (!batchEntrySaveResult.Item1)
                {
                    transaction.Rollback();
                    return QueuedActionHandlerOutcome.Failed(batchEntrySaveResult.Item3.ConvertToActionErrorResponse());
                }

                // SingleOrDefault throws if the save returns more than one record, and the catch
                // below reports that as an unexpected error.
                var savedBatchEntryRecord = batchEntrySaveResult.Item2.SingleOrDefault();

                if (savedBatchEntryRecord == null) 
                {
                    var message = "Batch Entry save status was true, but was not found in the saved record set.";
                    Logger.Error(message);
                    return ActionFailed(transaction, message, "", "Unexpected Error");
                }

                var busEventReturnAfterBatchEntry = await AfterBatchEntryAction(_BatchEntryConfig, batchEntryObject, savedBatchEntryRecord, transaction);
                if (!busEventReturnAfterBatchEntry.Success) return ActionFailed(transaction, busEventReturnAfterBatchEntry.Errors, "Unexpected Error");

                //Clear InUse flags
                if (!SkipOldLockLogic)
                {
                    ClearBatchInUse(transaction);
                }

                transaction.Commit();

                transaction.Dispose();

                var result = GetSuccessOutput(savedBatchEntryRecord);

                // get batch entry cache changes.
                var keyId = int.Parse(savedBatchEntryRecord["KeyID"].ToString());
                // KeyID is parsed with int.Parse from the saved record's string form after the
                // commit. A missing or non-integer value throws there and is reported as a failure
                // even though the change is already committed.
                var changes = GetCacheChanges(keyId, conn);

                return QueuedActionHandlerOutcome.Successful(result, changes);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return ActionFailed(e.Message, "", "Unexpected Error");
            }
        }

        /// <summary>
        /// The default success payload ignores the saved record; subclasses override this to return
        /// record data.
        /// </summary>
        protected virtual object GetSuccessOutput(IDictionary<string, object> batchEntry)
        {
            return new {
                success = true,
            };
        }
    }
}
