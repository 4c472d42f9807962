/*
 * Upserts PO batches through BatchUpsertHandlerBaseV2. The source "PO Entry", table "POHB" and
 * cache path are supplied as overridden properties rather than as constructor arguments.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.po.v2.po_batches.upsert
{
    public class PoBatchesUpsertHandler : BatchUpsertHandlerBaseV2
    {
        protected override string Source => "PO Entry";
        protected override string TableName => "POHB";
        protected override string CacheChanges => "po/2/data/po_batches";

        public PoBatchesUpsertHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }
    }
}
