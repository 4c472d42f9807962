/*
 * Creates or updates EMFuel batches in table EMBF, with batch creation wrapped by a Locker built
 * from that source and table. The same locker instance goes to the pre-create step on the batch
 * and to the post-create step on the input. CacheChanges names the fuel batches cache path.
 */
using System.Data;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.em.v2.fuel_batches.upsert
{
    public class EmFuelBatchesUpsertActionHandler : BatchUpsertHandlerBaseV2
    {
        private readonly Locker _locker;
        protected override string Source => "EMFuel";
        protected override string TableName => "EMBF";
        protected override string CacheChanges => "em/2/data/fuel_batches";

        public EmFuelBatchesUpsertActionHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            // Source and TableName are constant overrides, so reading them here in the constructor
            // already returns EMFuel and EMBF.
            _locker = new Locker(systemConfig, logger, Source, TableName);
        }

        protected override async Task<BaseEventReturn> BeforeBatchCreate(JObject inputJObject, Batch batch, IDbTransaction transaction)
        {
            return await batch.BeforeBatchCreate(_locker, transaction);
        }

        protected override async Task<BaseEventReturn> AfterBatchCreate(JObject inputJObject, Batch after, IDbTransaction transaction)
        {
            return await inputJObject.AfterBatchCreate(after, _locker, transaction);
        }
    }
}
