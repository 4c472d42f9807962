/*
 * Adds "IN Adj" batches for the INAB table under the resource path in/2/data/adj_batches. The
 * creation logic is in BatchAddHandlerBase; this class only supplies those values.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista._in.v2.adj_batches.add;

public class AddAdjBachesHandle : BatchAddHandlerBase
{
    public AddAdjBachesHandle(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
        : base(systemConfig, logger, organizationContext,
            "IN Adj",
            "INAB",
            "in/2/data/adj_batches")
    {
    }
}
