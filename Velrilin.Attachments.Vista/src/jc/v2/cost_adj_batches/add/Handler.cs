/*
 * Adds cost adjustment batches by giving the shared batch-add base the "JC CostAdj" source, the
 * JCCB table and the "jc/2/data/cost_adj_batches" path. These are the same three strings the
 * upsert handler declares.
 */
using Dapper;
using GnetLogger;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;

namespace Velrilin.Attachments.Vista.jc.v2.cost_adj_batches.add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext
        )
            : base(systemConfig, logger, organizationContext, "JC CostAdj", "JCCB", "jc/2/data/cost_adj_batches")
        {
        }
    }
}
