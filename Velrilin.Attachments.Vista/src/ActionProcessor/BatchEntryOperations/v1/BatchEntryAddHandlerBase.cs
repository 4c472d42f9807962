/*
 * Runs a queued add action for one batch entry inside a single database transaction.
 * HandleQueuedActionAsync parses the input JSON and copies Co, BatchId and Mth into the shared
 * _BatchEntryConfig. It then calls BeforeFormLoad, AddFormRecords, Save and AfterBatchEntryAction
 * in that order, and the first failure ends the action. AddFormRecords adds and fills the form
 * record and runs BeforeBatchEntryAction. Unless skipOldLockLogic is set, the batch status is
 * checked first, the batch is marked in use while the record is filled, and the flag is cleared
 * before commit. The output and cache changes are built after commit by GetSuccessOutput.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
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
    /// <summary>
    /// The attribute makes every use of this class raise a compiler warning that points to the v2
    /// namespace; the class still builds and runs.
    /// </summary>
    [Obsolete("Use Class from Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v2")]
    public abstract class BatchEntryAddHandlerBase : BatchEntryActionHandlerBase
    {
        /// <summary>
        /// When true, the batch status check, SetBatchInUse and ClearBatchInUse are all skipped; it
        /// is set once in the constructor.
        /// </summary>
        private readonly bool SkipOldLockLogic;
        protected BatchEntryAddHandlerBase(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, PriviNia.Core.IOrganizationContext organizationContext,
                                                string batchEntryTableName, string cacheChangesEndpoint,
                                                string batchEntryFormName = "",  List<string> excludedProperties = null, bool skipOldLockLogic = false)
                        :base(systemConfig, logger, organizationContext, batchEntryTableName, cacheChangesEndpoint, batchEntryFormName, excludedProperties)
        {
            OverrideValidation = false;
            SkipOldLockLogic = skipOldLockLogic;
        }

        /// <summary>
        /// Starts false in the constructor and is passed to form.Save, so a subclass must set it
        /// before Save runs for it to take effect.
        /// </summary>
        protected bool OverrideValidation { get; set; }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Parsing and the three field reads below sit outside the try, so malformed JSON or a
            // missing Co, BatchId or Mth throws to the caller instead of returning an ActionFailed
            // outcome.
            var batchEntryObject = JObject.Parse(actionInstance.InputJson);

            List<FormValProcParams> valProcParamsOverride = null;

            _BatchEntryConfig.Co = batchEntryObject["Co"].Value<int>();
            _BatchEntryConfig.BatchId = batchEntryObject["BatchId"].Value<int>();
            _BatchEntryConfig.Mth = new ActionProcessor.BatchOperations.BatchMonth(batchEntryObject["Mth"].Value<DateTime>());

            try
            {
                using var conn = GetOpenConnection();

                using var transaction = conn.BeginTransaction();

                if (!SkipOldLockLogic)
                {
                    var batchStatus = CheckCurrentBatchStatus(transaction);
                    if (!batchStatus.Success) return ActionFailed(transaction, batchStatus.Errors, "Unexpected Error");
                }

                var busEventReturnBeforeFormLoad = await BeforeFormLoad(_BatchEntryConfig, batchEntryObject, transaction);
                if (!busEventReturnBeforeFormLoad.Success) return ActionFailed(transaction, busEventReturnBeforeFormLoad.Errors, "Unexpected Error");

                // Only array entries that start with "__" are looked at. If some do but none
                // contains "__employee_allowinactive", the list stays empty and is still passed to
                // the overriding GetBatchEntryForm overload instead of the default one. A repeated
                // entry adds a repeated override.
                if (batchEntryObject["__disable_validation"] is JArray disableValidationList && disableValidationList != null)
                {
                    if (disableValidationList.Any(x => x.ToString().StartsWith("__")))
                    {
                        valProcParamsOverride = new List<FormValProcParams>();
                        foreach (var entry in disableValidationList.Where(x => x.ToString().StartsWith("__")).ToList())
                        {
                            string target = entry.ToString();
                            if (target is not null)
                            {
                                if (target.Contains("__employee_allowinactive"))
                                {
                                    valProcParamsOverride.Add(new FormValProcParams { ValProc = "vspPREmplVal4TimeCards", ValParamOrder = 3, ValParamValue = "X" });
                                }
                            }
                        }
                    }
                }

                var form = valProcParamsOverride is null ? GetBatchEntryForm(transaction) : GetBatchEntryForm(transaction, valProcParamsOverride);

                if (form == null) return ActionFailed(transaction, "Could not Load Form. Form name must be provided in constructor or GetBatchEntryForm should be overriden.", "", "Unexpected Error");

                var busEventReturnAddRecord = await AddFormRecords(form, batchEntryObject, transaction);
                if(!busEventReturnAddRecord.Success) return ActionFailed(transaction, busEventReturnAddRecord.Errors, "Unexpected Error");

                // Save returns (success, saved records, validation results); on failure the
                // validation results become the error response, after this method rolls the
                // transaction back itself.
                var batchEntrySaveResult = form.Save(transaction, OverrideValidation);
                if (!batchEntrySaveResult.Item1)
                {
                    transaction.Rollback();
                    return QueuedActionHandlerOutcome.Failed(batchEntrySaveResult.Item3.ConvertToActionErrorResponse());
                }

                // A successful save with no returned records is treated as a failure, because
                // AfterBatchEntryAction and GetSuccessOutput both take the first saved record.
                if (batchEntrySaveResult.Item2 == null || !batchEntrySaveResult.Item2.Any()) 
                {
                    var message = "Batch Entry save status was true, but was not found in the saved record set.";
                    Logger.Error(message);
                    return ActionFailed(transaction, message, "", "Unexpected Error");
                }

                var busEventReturnAfterBatchEntry = await AfterBatchEntryAction(_BatchEntryConfig, batchEntryObject, batchEntrySaveResult.Item2.FirstOrDefault(), transaction);
                if (!busEventReturnAfterBatchEntry.Success) return ActionFailed(transaction, busEventReturnAfterBatchEntry.Errors, "Unexpected Error");

                //Clear InUse flags
                if (!SkipOldLockLogic)
                {
                    ClearBatchInUse(transaction);
                }

                // Commit comes before the output is built, so GetSuccessOutput reads cache changes
                // on the same connection once the data is committed.
                transaction.Commit();

                transaction.Dispose();

                return GetSuccessOutput(conn, batchEntrySaveResult);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                return ActionFailed(e.Message, "", "Unexpected Error");
            }
        }

        // Here just in case anyone needs to wire up multiple form entries per request.
        protected virtual async Task<BaseEventReturn> AddFormRecords(Form form, JObject batchEntryObject, IDbTransaction transaction)
        {
            return await AddFormRecord(form, batchEntryObject, transaction);
        }

        protected async Task<BaseEventReturn> AddFormRecord(Form form, JObject batchEntryObject, IDbTransaction transaction)
        {
            // The record is added for the company before any property is set. Top-level input
            // properties are applied first and __custom_fields, when it is an object, is applied
            // last.
            form.Add(transaction, _BatchEntryConfig.Co);
            var customFields = batchEntryObject["__custom_fields"];
            form.SetFormPropertiesAndActivateFromJToken(batchEntryObject, transaction);

            if (customFields is JObject)
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);

            // The hook's result is not checked here, so SetBatchInUse, validation and the BatchSeq
            // default still run; the caller acts on a failure only after this method returns.
            var busEventReturnBeforeBatchEntry = await BeforeBatchEntryAction(_BatchEntryConfig, batchEntryObject, form, transaction);

            if (!SkipOldLockLogic)
            {
                SetBatchInUse(transaction);
            }

            form.ValidateActiveRecord();
            // The default is passed as a lambda, so the next sequence number is read only when the
            // default is evaluated. Adding form.RecordCount offsets it: a next number of 10 with
            // RecordCount 2 gives BatchSeq 12.
            form.ApplyDefaultValueIfNotSet("BatchSeq", () => GetNextSequenceNumber(transaction)+form.RecordCount, transaction);

            return busEventReturnBeforeBatchEntry;
        }

        /// <summary>
        /// The default output converts the first saved record and fetches cache changes by its
        /// KeyID; HandleQueuedActionAsync has already checked that the record set is not empty.
        /// </summary>
        protected virtual QueuedActionHandlerOutcome GetSuccessOutput(SqlConnection conn, (bool saveSuccessful, IEnumerable<IDictionary<string, object>> records, IEnumerable<ValidationResult> status) batchEntrySaveResult)
        {
            var result = ConvertToOutput(batchEntrySaveResult.records.FirstOrDefault());
            var changes = GetCacheChanges(result.KeyID, conn);

            return QueuedActionHandlerOutcome.Successful(result, changes);
        }
    }
}
