/*
 * Adds PO batches through BatchAddHandlerBase, supplying source "PO Entry", table "POHB", and the
 * cache path "po/2/data/po_batches" for the resulting changes.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;


namespace Velrilin.Attachments.Vista.po.v2.po_batches.@add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext, "PO Entry", "POHB", "po/2/data/po_batches") { }
    }
}
