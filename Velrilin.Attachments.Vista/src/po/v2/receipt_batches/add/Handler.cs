/*
 * Adds PO receipt batches by passing the base batch-add handler the source "PO Receipt", the PORB
 * table and the receipt_batches cache-changes path.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.po.v2.receipt_batches.add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) :
            base(systemConfig, logger, organizationContext, "PO Receipt",
                "PORB", "po/2/data/receipt_batches")
        {
        }
    }
}
