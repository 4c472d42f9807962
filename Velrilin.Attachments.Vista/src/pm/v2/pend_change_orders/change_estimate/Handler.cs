/*
 * Handles a queued change-estimate action on a pending change order. It calls
 * EstimateFormDataHandler.Change within the transaction the base supplies, builds upsert cache
 * changes from the result, and returns an ActionSuccess flag. A missing key is mapped to a
 * not-found result and action errors to a failed result.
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
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.change_estimate {
    public class Handler : FormBasedActionHandler<ActionSuccess> {
        private readonly EstimateFormDataHandler _estimateFormDataHandler;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) {
            _estimateFormDataHandler = new EstimateFormDataHandler(logger);
        }

        protected override async Task<FormResult<ActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject) {
            try {
                // The result of Change feeds both the cache changes and the flag below.
                var success = _estimateFormDataHandler.Change(form, inputObject, transaction);
                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(success, "upsert");
                // Success is true whenever Change returned a non-null value.
                return Success(new ActionSuccess { Success = (success != null) }, cacheChanges);
            } catch (KeyNotFoundException) {
                return NotFound().WithError("No records for provided key found in Vista DB");
            } catch (ActionErrorException ex) {
                return Failed(ex.ErrorResponse);
            }
        }

        /// <summary>
        /// Creates the form the same way as the add-estimate handler, through its own
        /// EstimateFormDataHandler.
        /// </summary>
        protected override Form CreateForm(IDbTransaction transaction) => _estimateFormDataHandler.CreateForm(transaction);
    }
}
