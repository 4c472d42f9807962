/*
 * Handles a queued add-estimate action on a pending change order through the form-based handler
 * base. CreateForm and HandleQueuedActionAsync both receive a transaction and both go through one
 * EstimateFormDataHandler built from the logger. The result carries a PcoLineEstimateKey along
 * with upsert cache changes.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System.Data;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.add_estimate {
    public class Handler : FormBasedActionHandler<PcoLineEstimateKey> {
        private readonly EstimateFormDataHandler _estimateFormDataHandler;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) {
            _estimateFormDataHandler = new EstimateFormDataHandler(logger);
        }

        /// <summary>
        /// Adds the estimate, then builds cache changes from the returned key. An
        /// ActionErrorException becomes a failed result carrying its error response, and any other
        /// exception passes to the caller.
        /// </summary>
        protected override async Task<FormResult<PcoLineEstimateKey, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject) {
            try {
                var success = _estimateFormDataHandler.Add(form, inputObject, transaction);
                // Runs only after Add returns, so an Add that throws produces no cache changes.
                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(success, "upsert");
                return Success(success, cacheChanges);
            } catch (ActionErrorException ex) {
                return Failed(ex.ErrorResponse);
            }
        }

        protected override Form CreateForm(IDbTransaction transaction) => _estimateFormDataHandler.CreateForm(transaction);

    }
}
