/*
 * Replaces an existing AP batch entry through the save hooks of BatchEntryChangeHandlerBase.
 * BeforeFormLoad resolves the key, locks the batch and clears the entry's old lines.
 * BeforeBatchEntryAction writes the header from the input, and AfterBatchEntryAction adds the new
 * lines and releases the lock. The lock input and the batch's earlier lock state are kept in
 * fields between hooks, so BeforeFormLoad must run before AfterBatchEntryAction on the same
 * instance.
 */
namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries.replace
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;

    using Dapper;

    using GnetLogger;
    using GnetLogger.Models;

    using PriviNia.Core;
    using PriviNia.Core.SystemInterface;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;

    using Polly;
    using Polly.Retry;

    using Velrilin.Attachments.Vista.ActionProcessor;
    using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations;
    using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
    using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
    using Velrilin.Attachments.Vista.ActionProcessor.Model;
    using Velrilin.Attachments.Vista.ConfigModels;
    using Velrilin.Attachments.Vista.FormTooling;
    using Velrilin.Core.InterfaceSystem;


    public class Handler : BatchEntryChangeHandlerBase
    {
        /// <summary>
        /// Created once per handler for the APHB table and reused by the lock and unlock steps of
        /// each request.
        /// </summary>
        private readonly Locker _Locker;

        /// <summary>
        /// Set in BeforeFormLoad and read in AfterBatchEntryAction, so these fields hold the state
        /// of one request at a time.
        /// </summary>
        private LockInput _LockInput;
        private bool _WasInitiallyLocked;

        #region Invoice stuff

        private ApInvoiceEntryUtil _ApInvoiceEntryUtil { get; set; }


        #endregion

        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(
                systemConfig,
                logger,
                organizationContext,
                "APHB",
                "ap/2/data/inv_batch_entries",
                "APEntry",
                null,
                true)
        {
            this._ApInvoiceEntryUtil = new ApInvoiceEntryUtil();

            this._Locker = new Locker(systemConfig, logger, "AP Entry", "APHB");
        }

        /// <summary>
        /// Opens its own connection for the key lookup, while locking and line removal run on the
        /// transaction passed in.
        /// </summary>
        protected override async Task<BaseEventReturn> BeforeFormLoad(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject,
            IDbTransaction transaction)
        {

            using (var conn = this.GetOpenConnection())
            {
                JObject key = inputJObject.Value<JObject>("__key");

                (int Co, DateTime Mth, int BatchId, int KeyID) = ApInvoiceEntryUtilV2.GetKey(conn, key);
                var mth = Mth.ToString("s");
                
                // The month is passed to the lock as its "s" format string rather than as a
                // DateTime.
                this._LockInput = new LockInput(Co, mth, BatchId);

                // Checked before locking so the later unlock can leave an earlier lock in place.
                this._WasInitiallyLocked = await this._Locker.IsLocked(this._LockInput, transaction);

                await this._Locker.Lock(this._LockInput, transaction);

                // Lines are removed by _KeyDetails.KeyID, which is set by the base class, not by
                // the KeyID returned from GetKey above. The result is not checked, because an
                // entry with no lines deletes no line rows and is still replaced.
                this._ApInvoiceEntryUtil.RemoveLines(this._KeyDetails.KeyID, transaction);

                return new BaseEventReturn() { Success = true };
            }

        }

        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject,
            Form form,
            IDbTransaction transaction)
        {
            // with the form we should be able to save the header record, but Viewpoint's glitchy so we have to suppliement this later
            this._ApInvoiceEntryUtil.MapAndSaveInvoiceHeader((ApHeaderForm)form, inputJObject, transaction);

            // The header save result is not inspected, so this hook always reports success.
            return new BaseEventReturn() { Success = true };
        }

        protected override async Task<BaseEventReturn> AfterBatchEntryAction(
            BatchEntryConfig batchEntryConfig,
            JObject inputJObject,
            IDictionary<string, object> savedRecordSet,
            IDbTransaction transaction)
        {
            // On failure, each validation result becomes an ActionError whose Source holds the
            // validated property name, and the hook returns before the unlock below.
            var result = this._ApInvoiceEntryUtil.AddLineItemsToInvoice(inputJObject, savedRecordSet, transaction, false);

            if (!result.Success)
            {
                var errors = result.ValidationResults.Select(v => new ActionError() {Source = {v.ValidatedPropertyName}, Text = v.ErrorMessage}).ToList();
                return new BaseEventReturn() { Success = false, Errors = errors };
            }

            // Unlocks only a batch this handler locked itself, and only after the new lines were
            // added.
            if (!this._WasInitiallyLocked)
            {
                await this._Locker.Unlock(this._LockInput, transaction);
            }

            return new BaseEventReturn() { Success = true };
        }

        /// <summary>
        /// Loads the header form with Co as the company field, and Mth and BatchId under keys 1 and
        /// 2.
        /// </summary>
        protected override Form GetBatchEntryForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<ApHeaderForm>(
                this._BatchEntryConfig.FormName,
                transaction,
                "Co",
                new Dictionary<int, string> { { 1, "Mth" }, { 2, "BatchId" } });
        }

        /// <summary>
        /// Cache changes come from the invoice util, using the batch config's company and the saved
        /// KeyID.
        /// </summary>
        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, IDbConnection conn)
        {
            return this._ApInvoiceEntryUtil.GetCacheChanges(SystemConfig, Logger, _BatchEntryConfig.Co, keyID);
        }

        /// <summary>
        /// The success output is the saved batch entry passed through the base ConvertToOutput.
        /// </summary>
        protected override object GetSuccessOutput(IDictionary<string, object> batchEntry)
        {
            return this.ConvertToOutput(batchEntry);
        }
    }
}
