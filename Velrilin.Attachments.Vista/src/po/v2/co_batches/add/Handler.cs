/*
 * Adds PO Change batches by configuring the shared batch-add base with source "PO Change", code
 * "POCB" and the cache path "po/2/data/co_batches". The only local step trims trailing whitespace
 * from InUseBy and CreatedBy before the base builds the cache changes.
 */
using System;
using System.Collections.Generic;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.po.v2.co_batches.add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, 
            "PO Change", "POCB", "po/2/data/co_batches")
        {
        }

        protected override Dictionary<string, List<CacheChange>> GetCacheChanges(Batch batch)
        {
            // The null-conditional leaves a null InUseBy or CreatedBy as null instead of throwing.
            batch.InUseBy = batch.InUseBy?.TrimEnd();
            batch.CreatedBy = batch.CreatedBy?.TrimEnd();
            return base.GetCacheChanges(batch);
        }
    }
}
