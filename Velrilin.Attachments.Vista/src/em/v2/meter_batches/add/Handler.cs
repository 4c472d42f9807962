/*
 * Adds EM meter batches by configuring BatchAddHandlerBase with "EMMeter", "EMBF" and the meter
 * batch cache endpoint. It adds no behaviour of its own.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.em.v2.meter_batches.add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext,"EMMeter", "EMBF", "em/2/data/meter_batches")
        {
        }
    }
}
