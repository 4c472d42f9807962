/*
 * Adds 'PR Leave' batches, giving the base batch add handler the source, the PRAB entry table and
 * the leave batch data path.
 */
using GnetLogger;

using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.pr.v2.leave_batches.add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "PR Leave", "PRAB", "pr/2/data/leave_batches")
        {           
        }
    }
}
