/*
 * Upserts AP release-retention batch headers through BatchUpsertHandlerBaseV1, supplying only the
 * source, table and cache endpoint it works with.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ap.v2.rel_retainage_batch.upsert
{
    public class UpsertRelRetainageBatchHandler : BatchUpsertHandlerBaseV1
    {
        /// <summary>
        /// "AP Release" is the same batch source that the post handler and data reader use.
        /// </summary>
        protected override string Source => "AP Release";
        protected override string TableName => "APReleaseRetention";
        protected override string CacheChanges => "ap/2/data/rel_retainage_batch";

        public UpsertRelRetainageBatchHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }
    }
}
