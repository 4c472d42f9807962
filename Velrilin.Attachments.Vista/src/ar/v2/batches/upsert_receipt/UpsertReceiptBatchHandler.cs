/*
 * Specializes the shared batch upsert base for AR Receipt batches by supplying just three values:
 * the source name, the ARBH table and the cache changes path ar/2/data/batches.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.ar.v2.batches.upsert_receipt
{
    public class UpsertReceiptBatchHandler : BatchUpsertHandlerBaseV1
    {
        protected override string Source { get { return "AR Receipt"; } }

        protected override string TableName { get { return "ARBH"; } }

        /// <summary>
        /// Same path as the invoice handler, although Source differs.
        /// </summary>
        protected override string CacheChanges { get { return "ar/2/data/batches"; } }

        public UpsertReceiptBatchHandler(ViewpointSystemConfig systemConfig, ILogger logger,  IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }
    }
}
