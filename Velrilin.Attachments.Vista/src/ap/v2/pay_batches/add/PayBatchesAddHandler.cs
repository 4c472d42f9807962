/*
 * Configures the shared batch add handler for AP payment batches by passing it the "AP Payment"
 * label, the "APPB" code and the ap/2/data/pay_batches path, adding no behaviour of its own.
 */
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Vista.ap.v2.pay_batches.add {

    public class PayBatchesAddHandler : BatchAddHandlerBase {
        public PayBatchesAddHandler(
            ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext) : 
            base(systemConfig, logger, organizationContext, "AP Payment", "APPB", "ap/2/data/pay_batches") {

        }
    }
}
