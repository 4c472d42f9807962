/*
 * Upserts GL journal batches through the shared batch upsert base, supplying only its settings:
 * source GL Jrnl, table GLDB and the gl/2/data/trans_batches cache endpoint.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.gl.v2.trans_batch_entries.upsert
{
    public class UpsertTransBatchesHandler : BatchUpsertHandlerBaseV1
    {
        protected override string Source => "GL Jrnl";
        protected override string TableName => "GLDB";
        protected override string CacheChanges => "gl/2/data/trans_batches";

        public UpsertTransBatchesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        { }
    }
}
