/*
 * Specializes the shared batch upsert base for AR Invoice batches by supplying just three values:
 * the source name, the ARBH table and the cache changes path ar/2/data/batches.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.ar.v2.batches.upsert_invoice
{
    public class UpsertInvoiceBatchHandler : BatchUpsertHandlerBaseV1
    {
        protected override string Source { get { return "AR Invoice"; } }

        protected override string TableName { get { return "ARBH"; } }

        /// <summary>
        /// The receipt handler uses the same path.
        /// </summary>
        protected override string CacheChanges { get { return "ar/2/data/batches"; } }

        public UpsertInvoiceBatchHandler(ViewpointSystemConfig systemConfig, ILogger logger,  IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }
    }
}
