/*
 * Passes BatchAddHandlerBase the values "GL Jrnl", "GLDB" and "gl/2/data/trans_batches". The
 * handler defines nothing else, so the base class performs the whole add.
 */
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Vista.gl.v2.trans_batches.add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, "GL Jrnl", "GLDB", "gl/2/data/trans_batches")
        {
        }
    }
}
