/*
 * Adds one batch entry from a queued action's JSON input within a single SQL transaction. Company,
 * batch id and month are copied into the shared _BatchEntryConfig, the batch status is checked,
 * and the entry form is loaded, optionally with validation-procedure overrides. The form is then
 * filled from the JSON and any custom fields, validated and saved. Derived handlers join in
 * through BeforeFormLoad, BeforeBatchEntryAction and AfterBatchEntryAction, and may replace
 * GetSavedRecord and GetCacheChanges. Failed steps return through ActionFailed. On success the
 * transaction commits before the output and cache changes are built on the same connection.
 */
using Dapper;
using FluentValidation;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v2
{
    /// <summary>
    /// Derived classes supply the form, either by a form name passed to the constructor or by
    /// overriding GetBatchEntryForm, along with any hook logic.
    /// </summary>
    public abstract class BatchEntryAddHandlerBase : BatchEntryActionHandlerBase
    {
        /// <summary>
        /// If set to true, allows for saving to stonewall or remote databases. 
        /// If set to false, keeps allow stonewall/remote overrides as part of validation.
        /// Defaults to false.
        /// </summary>
        protected bool OverrideValidation { get; set; }

        protected BatchEntryAddHandlerBase(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            PriviNia.Core.IOrganizationContext organizationContext,
            string batchEntryTableName,
            string cacheChangesEndpoint,
            string batchEntryFormName = "",
            List<string> excludedProperties = null) : base(systemConfig, logger, organizationContext, batchEntryTableName, cacheChangesEndpoint, batchEntryFormName, excludedProperties)
        {
            // Passed to form.Save; derived constructors can set it to true after this base
            // constructor runs.
            OverrideValidation = false;
        }

        /// <summary>
        /// Only Called for valid requests
        /// </summary>
        /// <param name="actionInstance">Request</param>
        /// <param name="cancellationToken">Cancel when aborted.</param>
        /// <returns></returns>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // This parse and the three reads below run before the try block, so malformed JSON or
            // a missing Co, BatchId or Mth key throws to the caller instead of producing a failed
            // outcome.
            JObject batchEntryObject = JObject.Parse(actionInstance.InputJson);
            JToken customFields = batchEntryObject["__custom_fields"];
            List<FormValProcParams> valProcParamsOverride = null;

            // These values stay on the handler's shared config, which every hook receives and
            // which later gets BatchSeq.
            _BatchEntryConfig.Co = batchEntryObject["Co"].Value<int>();
            _BatchEntryConfig.BatchId = batchEntryObject["BatchId"].Value<int>();
            _BatchEntryConfig.Mth = new BatchMonth(batchEntryObject["Mth"].Value<DateTime>());

            try
            {
                using (SqlConnection conn = GetOpenConnection())
                {
                    using (SqlTransaction transaction = conn.BeginTransaction())
                    {
                        //Make sure the batch is open.
                        BaseEventReturn batchStatusReturn = CheckCurrentBatchStatus(transaction);
                        if (!batchStatusReturn.Success) { return ActionFailed(transaction, batchStatusReturn.Errors); }
                        batchStatusReturn = await BeforeFormLoad(_BatchEntryConfig, batchEntryObject, transaction);
                        if (!batchStatusReturn.Success) { return ActionFailed(transaction, batchStatusReturn.Errors); }

                        // Only an array under __disable_validation is used, and only entries
                        // starting with "__" count. For example, ["__employee_allowinactive",
                        // "Name"] yields one override that sets parameter 3 of
                        // vspPREmplVal4TimeCards to "X"; "Name" is ignored.
                        if (batchEntryObject["__disable_validation"] is JArray disableList)
                        {
                            if (disableList != null && disableList.Any(x => x.ToString().StartsWith("__")))
                            {
                                valProcParamsOverride = new List<FormValProcParams>();
                                foreach (JToken item in disableList.Where(x => x.ToString().StartsWith("__")).ToList())
                                {
                                    string dProp = item.ToString();
                                    // Contains rather than equality, so any "__" entry holding
                                    // this text matches, and repeated entries add repeated
                                    // overrides.
                                    if (dProp.Contains("__employee_allowinactive"))
                                    {
                                        valProcParamsOverride.Add(new FormValProcParams() { ValProc = "vspPREmplVal4TimeCards", ValParamOrder = 3, ValParamValue = "X" });
                                    }
                                }
                            }
                        }

                        // The list is non-null whenever some entry starts with "__", even if none
                        // matched, so ["__other"] still takes the override overload with an empty
                        // list.
                        Form form = valProcParamsOverride == null ? GetBatchEntryForm(transaction) : GetBatchEntryForm(transaction, valProcParamsOverride);
                        if (form == null) { return ActionFailed(transaction, "Could not Load Form. Form name must be provided in constructor or GetBatchEntryForm should be overriden."); }

                        // A new record is added for the company before defaults and input values
                        // are applied to it.
                        form.Add(transaction, _BatchEntryConfig.Co);

                        //set the default batch sequence to the next batch sequence.
                        form.ApplyDefaultValueIfNotSet("BatchSeq", () => { return GetNextSequenceNumber(transaction); }, transaction);

                        form.SetFormPropertiesAndActivateFromJToken(batchEntryObject, transaction);
                        if (customFields is JObject)
                        {
                            // Custom fields get a second pass only when __custom_fields is a JSON
                            // object; any other shape is skipped.
                            form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                        }

                        //Do any additional form setup priort to saving.
                        batchStatusReturn = await BeforeBatchEntryAction(_BatchEntryConfig, batchEntryObject, form, transaction);
                        if (!batchStatusReturn.Success) { return ActionFailed(transaction, batchStatusReturn.Errors); }

                        // The in-use flag is cleared below only on the success path, just before
                        // commit.
                        SetBatchInUse(transaction);

                        form.ValidateActiveRecord();

                        // Read before saving, so the config holds the sequence that
                        // AfterBatchEntryAction and the output will see.
                        _BatchEntryConfig.BatchSeq = form.GetProperty("BatchSeq").GetValue<int>();

                        (bool success, IEnumerable<IDictionary<string, object>> updated, IEnumerable<ValidationResult> validationResults) batchEntrySaveResult = form.Save(transaction, OverrideValidation);
                        if (!batchEntrySaveResult.success)
                        {
                            // A failed save rolls back here directly and reports the form's
                            // validation results as the action errors.
                            transaction.Rollback();
                            return QueuedActionHandlerOutcome.Failed(batchEntrySaveResult.validationResults.ConvertToDefaultActionErrorResponse());
                        }

                        IDictionary<string, object> savedBatchEntryRecord = GetSavedRecord(batchEntrySaveResult);
                        if (savedBatchEntryRecord == null)
                        {
                            string m = "Batch Entry save status was true, but was not found in the saved record set.";
                            Logger.Error(m);
                            return ActionFailed(transaction, m);
                        }

                        batchStatusReturn = await AfterBatchEntryAction(_BatchEntryConfig, batchEntryObject, savedBatchEntryRecord, transaction);
                        if (!batchStatusReturn.Success) { return ActionFailed(transaction, batchStatusReturn.Errors); }

                        ClearBatchInUse(transaction);

                        transaction.Commit();
                        // The transaction ends here, so the output and cache changes below are
                        // built outside it on the still-open connection.
                        transaction.Dispose();

                        IBatchEntrySuccessOutput response = ConvertToOutput(savedBatchEntryRecord);

                        Dictionary<string, List<CacheChange>> cacheChanges = GetCacheChanges(response, conn);

                        return QueuedActionHandlerOutcome.Successful(response, cacheChanges);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a hook or from a multi-row save result,
                // becomes a failed outcome carrying its message.
                Logger.Error(ex.Message, ex);
                return ActionFailed(ex.Message);
            }
        }

        protected virtual IDictionary<string, object> GetSavedRecord((bool success, IEnumerable<IDictionary<string, object>> updated, IEnumerable<ValidationResult> validationResults) batchEntrySaveResult)
        {
            // An empty update set gives null, which the caller turns into a failure; more than one
            // row throws and lands in the catch block.
            return batchEntrySaveResult.updated.SingleOrDefault();
        }

        protected virtual Dictionary<string, List<CacheChange>> GetCacheChanges(IBatchEntrySuccessOutput response, IDbConnection conn)
        {
            // Cache changes are looked up by the KeyID of the converted output.
            return base.GetCacheChanges(response.KeyID, conn);
        }

    }
}
