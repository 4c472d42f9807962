/*
 * Handles upserts of POCB batches with the source "PO Change" on the V2 batch upsert base,
 * overriding the source, table and cache path. It delegates the before-create and after-create
 * hooks to shared extension methods. One Locker, built in the constructor from the same source and
 * table, is passed to both hooks, so they share it within a handler instance.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.po.v2.co_batches.upsert
{
    public class PoCoBatchesUpsertHandler : BatchUpsertHandlerBaseV2
    {
        private readonly Locker _locker;

        protected override string Source => "PO Change";

        protected override string TableName => "POCB";

        protected override string CacheChanges => "po/2/data/co_batches";

        public PoCoBatchesUpsertHandler(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            // Source and TableName return constants, so reading them here yields "PO Change" and
            // "POCB".
            _locker = new Locker(systemConfig, logger, Source, TableName);
        }

        protected override async Task<BaseEventReturn> BeforeBatchCreate(JObject inputJObject, Batch batch, IDbTransaction transaction)
        {
            // The input JSON is not forwarded here; only the batch, the locker and the transaction
            // are.
            return await UpsertActionExtensions.BeforeBatchCreate(batch, _locker, transaction);
        }

        protected override async Task<BaseEventReturn> AfterBatchCreate(JObject inputJObject, Batch after, IDbTransaction transaction)
        {
            // After creation the input JSON is passed on as well, with the created batch.
            return await UpsertActionExtensions.AfterBatchCreate(inputJObject, after, _locker, transaction);
        }
    }
}
