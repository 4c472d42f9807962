/*
 * Handles adding contract close batches by giving BatchAddHandlerBase the source "JC Close", the
 * table "JCXB" and the route "jc/2/data/contract_cls_batches". The class adds no behaviour of its
 * own.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.contract_close_batch.add;

namespace Velrilin.Attachments.Vista.jc.v2.contract_close_batch.add
{
    public class AddContractCloseBatchHandler : BatchAddHandlerBase
    {
        /// <summary>
        /// The named source argument sits in its own position, which is why the positional
        /// arguments after it still compile.
        /// </summary>
        public AddContractCloseBatchHandler(ViewpointSystemConfig systemConfig, 
            ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, source: "JC Close", "JCXB", "jc/2/data/contract_cls_batches") { }
    }
}
