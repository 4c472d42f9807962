/*
 * Creates or updates a PR Entry time batch in PRTB through BatchUpsertHandlerBaseV2, reporting
 * changes under the time_batches cache path. Before create, an existing batch is locked inside the
 * caller's transaction. The shared mandatory-field validation then runs on that transaction's
 * connection. After create, the resulting batch is locked or unlocked according to the input's
 * __lockBatch flag. One Locker built in the constructor serves both steps.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Dapper;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.time_batches.upsert
{
    public class TimeBatchesUpsertHandler : BatchUpsertHandlerBaseV2
    {
        private readonly Velrilin.Attachments.Vista.ActionProcessor.Locker Locker;

        protected override string Source => "PR Entry";
        protected override string TableName => "PRTB";
        protected override string CacheChanges => "pr/2/data/time_batches";

        public TimeBatchesUpsertHandler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            // Source and TableName are overrides returning constants, so they already hold their
            // values when read here.
            Locker = new Velrilin.Attachments.Vista.ActionProcessor.Locker(systemConfig, logger, Source, TableName);
        }


        /// <summary>
        /// The lock comes before validation, so a batch that fails validation has still been locked
        /// within the transaction.
        /// </summary>
        protected override async Task<BaseEventReturn> BeforeBatchCreate(JObject inputJObject, Velrilin.Attachments.Vista.shared.Batch batch, IDbTransaction transaction)
        {
            // Lock the existing batch
            if (batch != null)
                await Locker.Lock(new LockInput(batch.Co, batch.Mth.ToString("s"), batch.BatchId), transaction);

            return await TimeBatchesShared.ValidateMandatoryTimeBatchesActionFields(inputJObject,
                transaction.Connection, transaction);
        }

        protected override async Task<BaseEventReturn> AfterBatchCreate(JObject inputJObject, Velrilin.Attachments.Vista.shared.Batch after, IDbTransaction transaction)
        {
            // Mth is formatted with the sortable "s" pattern, which has the form
            // yyyy-MM-ddTHH:mm:ss.
            var lockInput = new LockInput(after.Co, after.Mth.ToString("s"), after.BatchId);

            // Do our lock here if told to do so
            if (inputJObject.Value<bool>("__lockBatch"))
            {
                await Locker.Lock(lockInput, transaction);
            }
            else
            {
                await Locker.Unlock(lockInput, transaction);
            }

            // Reports success whenever the lock or unlock call returns.
            return new BaseEventReturn() {Success = true};
        }
    }
}
