/*
 * Configures the shared version-one batch upsert for material sales ticket batches. It names the
 * source as "MS Tickets", the table as MSTB and the cache path as ticket_batches, and all of the
 * upsert work is done in BatchUpsertHandlerBaseV1.
 */
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.ms.v2.ticket_batches.upsert
{
    public class MsTicketBatchesUpsertHandler : BatchUpsertHandlerBaseV1
    {
        protected override string Source => "MS Tickets";
        protected override string TableName => "MSTB";
        protected override string CacheChanges => $"ms/2/data/ticket_batches";

        public MsTicketBatchesUpsertHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
        }
    }
}
