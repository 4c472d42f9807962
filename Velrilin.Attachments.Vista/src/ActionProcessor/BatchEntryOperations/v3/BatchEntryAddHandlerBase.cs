/*
 * Runs a queued request that adds one batch entry. It parses the action's input JSON and writes
 * the company, batch id and month into the shared batch entry config. Then, inside one SQL
 * transaction, it loads a form, fills it from the JSON, locks the batch, validates and saves the
 * record. Derived classes hook in through BeforeFormLoad, BeforeBatchEntryAction and
 * AfterBatchEntryAction, and any unsuccessful hook ends the action through ActionFailed with the
 * transaction. After commit, the saved record is converted to output and cache changes are
 * gathered for its KeyID.
 */
using FluentValidation;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v3
{
    /// <summary>
    /// This class assumes a SQL Server and MSSQl Connection. 
    /// </summary>
    public abstract class BatchEntryAddHandlerBase : BatchEntryActionHandlerBase
    {
        /// <summary>
        /// Passed to form.Save as its validation override; it starts false and can be changed only
        /// by this class or derived classes.
        /// </summary>
        protected bool OverrideValidation { get; set; }
        /// <summary>
        /// Form name handed to the Locker together with the batch entry table name; it is empty
        /// unless given to the constructor.
        /// </summary>
        public string LockFormName { get; private set; }
        protected BatchEntryAddHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.IOrganizationContext organizationContext, string batchEntryTableName, string cacheChangesEndpoint, string batchEntryFormName = "", string lockFormName = "", List<string> excludedProperties = null) :
            base(systemConfig, logger, organizationContext, batchEntryTableName, cacheChangesEndpoint, batchEntryFormName, excludedProperties)
        {
            OverrideValidation = false;
            LockFormName = lockFormName;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            JObject batchEntryObject = JObject.Parse(actionInstance.InputJson);
            var customFields = batchEntryObject["__custom_fields"];
            List<FormValProcParams> valProcParamsOverride = null;
            // These reads happen before the try block, so invalid JSON or an unconvertible Co,
            // BatchId or Mth throws out of the method instead of becoming a failed outcome. They
            // also overwrite instance config state that later hooks and GetNextSequenceNumber may
            // read.
            this._BatchEntryConfig.Co = batchEntryObject["Co"].Value<int>();
            this._BatchEntryConfig.BatchId = batchEntryObject["BatchId"].Value<int>();
            this._BatchEntryConfig.Mth = new BatchMonth(batchEntryObject["Mth"].Value<DateTime>());
            try
            {
                using (SqlConnection conn = GetOpenConnection())
                {
                    using (SqlTransaction transaction = conn.BeginTransaction())
                    {
                        Locker locker = new Locker(SystemConfig, Logger, LockFormName, _BatchEntryConfig.TableName);
                        BaseEventReturn b = await BeforeFormLoad(_BatchEntryConfig, batchEntryObject, transaction);
                        if (!b.Success)
                        {
                            return ActionFailed(transaction, b.Errors, "Unexpected Error");
                        }
                        

                        // Only entries starting with "__" count. For example,
                        // ["__employee_allowinactive"] adds one override: parameter 3 of
                        // vspPREmplVal4TimeCards is set to "X". Without the array or any "__"
                        // entry the list stays null and the form is loaded with null; repeated
                        // matching entries add repeated overrides.
                        var disableValidation = batchEntryObject["__disable_validation"] as JArray;
                        if (disableValidation != null)
                        {
                            if (disableValidation.Any(x => x.ToString().StartsWith("__")))
                            {
                                valProcParamsOverride = new List<FormValProcParams>();
                                foreach (var t in disableValidation.Where(x => x.ToString().StartsWith("__")).ToList())
                                {
                                    var token = t.ToString();
                                    if (token != null && token.Contains("__employee_allowinactive"))
                                    {
                                        valProcParamsOverride.Add(
                                            new FormValProcParams() { ValProc = "vspPREmplVal4TimeCards", ValParamOrder = 3, ValParamValue = "X" });
                                    }
                                }
                            }
                        }

                        Form form = valProcParamsOverride == null ? GetBatchEntryForm(transaction, null) : GetBatchEntryForm(transaction, valProcParamsOverride);
                        if (form == null)
                        {
                            return ActionFailed(transaction, "Could not Load Form. Form name must be provided in constructor or GetBatchEntryForm should be overriden.", "", "Unexpected Error");
                        }
                        form.Add(transaction, _BatchEntryConfig.Co);
                        // The sequence is fetched through the delegate, within this transaction,
                        // only when ApplyDefaultValueIfNotSet needs a default.
                        form.ApplyDefaultValueIfNotSet("BatchSeq", () => GetNextSequenceNumber(transaction), transaction);
                        /// Do a direct copy of the json to the input properties. 
                        form.SetFormPropertiesAndActivateFromJToken(batchEntryObject, transaction);
                        // Custom fields are applied only when "__custom_fields" is a JSON object,
                        // and after the main object, so they are set last.
                        if (customFields is JObject)
                        {
                            form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                        }
                        
                        b = await BeforeBatchEntryAction(_BatchEntryConfig, batchEntryObject, form, transaction);
                        if (!b.Success)
                        {
                            return ActionFailed(transaction, b.Errors, "Unexpected Error");
                        }

                        /// Create Lock.
                        LockInput lockInput = new LockInput(_BatchEntryConfig.Co, _BatchEntryConfig.Mth.ToString(), _BatchEntryConfig.BatchId);
                        // The state before locking is recorded so that a success path unlocks only
                        // a batch this handler locked itself. The failure returns below do not
                        // call Unlock.
                        bool wasInitiallyLocked = await locker.IsLocked(lockInput, transaction);
                        await locker.Lock(lockInput, transaction);

                        form.ValidateActiveRecord();
                        // BatchSeq is read after validation so the config carries the final
                        // sequence for AfterBatchEntryAction.
                        _BatchEntryConfig.BatchSeq = form.GetProperty("BatchSeq").GetValue<int>();

                        // The tuple holds save status, persisted records and validation results;
                        // on failure the transaction is rolled back here and the validation
                        // results become the error response.
                        var batchEntrySaveResult = form.Save(transaction, OverrideValidation);
                        if (!batchEntrySaveResult.Item1)
                        {
                            transaction.Rollback();
                            return QueuedActionHandlerOutcome.Failed(batchEntrySaveResult.Item3.ConvertToDefaultActionErrorResponse());
                        }
                        // A null result means no persisted record matched, even though Save
                        // reported success.
                        var savedBatchEntryRecord = GetSavedRecord(batchEntrySaveResult);
                        if (savedBatchEntryRecord == null)
                        {
                            var err = "Batch Entry save status was true, but was not found in the saved record set.";
                            Logger.Error(err, null, null);
                            return ActionFailed(transaction, err, "", "Unexpected Error");
                        }

                        b = await AfterBatchEntryAction(_BatchEntryConfig, batchEntryObject, savedBatchEntryRecord, transaction);
                        if (!b.Success)
                        {
                            return ActionFailed(transaction, b.Errors, "Unexpected Error");
                        }

                        // Unlock if it wasn't initially locked.
                        if (!wasInitiallyLocked)
                        {
                            await locker.Unlock(lockInput, transaction);
                        }
                        // Commit comes before ConvertToOutput and GetCacheChanges, so cache
                        // lookups run on the connection outside the committed transaction.
                        transaction.Commit();
                        transaction.Dispose();
                        var response = ConvertToOutput(savedBatchEntryRecord);
                        var cacheChanges = GetCacheChanges(response, conn);
                        return QueuedActionHandlerOutcome.Successful(response, cacheChanges);
                    }
                }
            }
            catch (LockException le)
            {
                // Caught ahead of the general handler so lock failures get their own log prefix;
                // ActionFailed is called without a transaction here.
                Logger.Error($"Lock Error: {le.Message}", null, null);
                return ActionFailed(le.Message, "", "Unexpected Error");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex, null);
                return ActionFailed(ex.Message, "", "Unexpected Error");
            }
        }

        /// <summary>
        /// SingleOrDefault returns null for zero records and throws for more than one, which the
        /// general catch turns into a failed outcome. Override when a save persists several
        /// records.
        /// </summary>
        protected virtual IDictionary<string, object> GetSavedRecord((bool SaveStatus, IEnumerable<IDictionary<string, object>> PersistedRecords, IEnumerable<ValidationResult> ValidationResult) batchEntrySaveResult)
        {
            return batchEntrySaveResult.PersistedRecords.SingleOrDefault();
        }

        /// <summary>
        /// Delegates to the base overload, keyed only by the response's KeyID.
        /// </summary>
        protected virtual Dictionary<string, List<CacheChange>> GetCacheChanges(IBatchEntrySuccessOutput response, IDbConnection conn)
        {
            return GetCacheChanges(response.KeyID, conn);
        }
    }
}
