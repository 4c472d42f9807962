/*
 * Adds an 'SL Change' batch on the SLCB table through the shared batch-add base class and reports
 * the new header under the sl/2/data/co_batches cache path.
 */
using System.Collections.Generic;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.sl.v2.co_batches.add
{
    public class AddCoBatchesHandler : BatchAddHandlerBase
    {
        public AddCoBatchesHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext
            ) : base(systemConfig, logger, organizationContext, "SL Change", "SLCB", "sl/2/data/co_batches")
        {
        }

        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(Batch batch)
        {
            // Trimming before the base builds the cache changes makes the cached header match the
            // data reader's rows, which trim the same two fields; a null value stays null.
            batch.InUseBy = batch.InUseBy?.TrimEnd();
            batch.CreatedBy = batch.CreatedBy?.TrimEnd();

            return base.GetCacheChanges(batch);
        }
    }
}
