/*
 * Upserts PO receipt batches by supplying the base upsert handler with the source, table and
 * cache-changes path through overrides. The three values are the same as those the PO receipt add
 * handler passes to its base.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.po.v2.receipt_batches.upsert
{
    public class PoReceiptBatchesUpsert : BatchUpsertHandlerBaseV1
    {
        protected override string Source => "PO Receipt";

        protected override string TableName => "PORB";

        protected override string CacheChanges => "po/2/data/receipt_batches";

        public PoReceiptBatchesUpsert(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }
    }
}
