/*
 * Removes MS invoice batch entries, with all behaviour inherited from BatchEntryRemoveHandlerBase.
 * This class only passes the table "MSIB", the path "ms/2/data/inv_batch_entries" and an empty
 * string to it.
 */
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ms.v2.invoice_batch_entries.remove
{
    public class MsInvoiceBatchEntriesRemoveHandler : BatchEntryRemoveHandlerBase
    {
        public MsInvoiceBatchEntriesRemoveHandler(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, PriviNia.Core.IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, "MSIB", "ms/2/data/inv_batch_entries", "")
        {
        }
    }
}
