/*
 * Removes INAB adjustment batch entries through the INAdjustments form.
 * BatchEntryRemoveHandlerBase does all the work; this class only supplies the table, the resource
 * path, the form name and null for the last argument.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista._in.v2.adj_batch_entries.remove;

public class RemoveAdjBatchEntriesHandler : BatchEntryRemoveHandlerBase
{
    public RemoveAdjBatchEntriesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
        : base(systemConfig, logger, organizationContext,
                "INAB",
                "in/2/data/adj_batch_entries",
                "INAdjustments",
                null)
    {
    }
}
