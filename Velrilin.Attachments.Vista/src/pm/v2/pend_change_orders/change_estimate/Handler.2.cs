/*
 * Handles a queued change-estimate action. The form comes from a shared EstimateFormDataHandler,
 * whose Change applies the input within the given transaction and returns a key. An upsert cache
 * change is built from that key, and the result reports Success as whether the key is non-null. A
 * KeyNotFoundException becomes a not-found result and an ActionErrorException a failed one.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.change_estimate
{
    public class Handler : FormBasedActionHandler<ActionSuccess>
    {
        private readonly EstimateFormDataHandler _estimateFormDataHandler;
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            _estimateFormDataHandler = new EstimateFormDataHandler(logger);
        }

        protected override async Task<FormResult<ActionSuccess, PriviNia.Core.SystemInterface.ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                var key = _estimateFormDataHandler.Change(form, inputObject, transaction);
                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(key, actionName: "upsert");
                // A null key still gives a success result, only with Success set to false, and the
                // cache changes above are built from that same key before this check.
                var actionSuccessResult = new ActionSuccess() { Success = key != null };
                return Success(actionSuccessResult, cacheChanges);
            }
            catch (KeyNotFoundException)
            {
                // A KeyNotFoundException from either call above is reported as not found with this
                // message instead of as a failure.
                return NotFound().WithError("No records for provided key found in Vista DB");
            }
            catch (ActionErrorException e)
            {
                return Failed(e.ErrorResponse);
            }
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return _estimateFormDataHandler.CreateForm(transaction);
        }
    }
}
