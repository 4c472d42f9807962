/*
 * Adds JC material-use batches by passing the shared batch add handler the "JC MatUse" source,
 * "JCCB" and the mat_use_batches data path; it has no logic of its own.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.mat_use_batches.add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig,
                   logger,
                   organizationContext,
                   "JC MatUse",
                   "JCCB",
                   "jc/2/data/mat_use_batches")
        { }
    }
}
