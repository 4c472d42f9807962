/*
 * Configures BatchUpsertHandlerBaseV1 for MS Invoice batches: source "MS Invoice", table MSIB and
 * cache path ms/2/data/invoice_batches. These are the same values the cancel and post handlers
 * pass to their bases.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ms.v2.invoice_batches.upsert
{
    public class MsInvoiceBatchesUpsertHandler : BatchUpsertHandlerBaseV1
    {
        protected override string Source => "MS Invoice";
        protected override string TableName => "MSIB";
        protected override string CacheChanges => "ms/2/data/invoice_batches";

        public MsInvoiceBatchesUpsertHandler(
            ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
        }
    }
}
