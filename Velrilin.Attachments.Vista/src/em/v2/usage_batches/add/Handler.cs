/*
 * Adds usage batches entirely through BatchAddHandlerBase by passing "EMRev", "EMBF" and the
 * usage_batches endpoint. The entry handler also uses "EMBF" as its first base argument and sets
 * "EMRev" as Source.
 */
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.em.v2.usage_batches.add {
    public class Handler : BatchAddHandlerBase
    {
        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "EMRev", "EMBF", "em/2/data/usage_batches") { }
    }
}
