/*
 * Upserts cost adjustment batches by handing the version-one batch upsert base its source name,
 * JCCB table and cache-changes path through overridden properties.
 */
using Dapper;
using GnetLogger;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;

namespace Velrilin.Attachments.Vista.jc.v2.cost_adj_batches.upsert
{
    public class UpsertCostAdjBatchHandler
        : BatchUpsertHandlerBaseV1
    {
        /// <summary>
        /// These three strings match the ones the add handler passes to its base constructor.
        /// </summary>
        protected override string Source => "JC CostAdj";
        protected override string TableName => "JCCB";
        protected override string CacheChanges => "jc/2/data/cost_adj_batches";

        public UpsertCostAdjBatchHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext
        )
            : base(systemConfig, logger, organizationContext)
        {
        }

    }
}
