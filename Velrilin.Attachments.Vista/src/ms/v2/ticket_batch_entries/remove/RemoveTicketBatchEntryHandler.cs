/*
 * Configures a remove handler for the ms/2/data/ticket_batch_entries path by passing fixed
 * arguments to its base class, adding no logic of its own.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ms.v2.ticket_batch_entries.remove
{
    public class RemoveTicketBatchEntryHandler : BatchEntryRemoveHandlerBase
    {
        /// <summary>
        /// The injected dependencies pass through unchanged, while the code, path, empty string and
        /// null are constants, so every instance gets identical settings.
        /// </summary>
        public RemoveTicketBatchEntryHandler(
            ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, "MSTB", "ms/2/data/ticket_batch_entries", "", null)
        {
        }
    }
}
