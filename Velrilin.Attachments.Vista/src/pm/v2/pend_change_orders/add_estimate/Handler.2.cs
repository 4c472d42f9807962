/*
 * Handles a queued add-estimate action by handing both form creation and the add itself to one
 * EstimateFormDataHandler. The key returned by the add is used for the success result and for an
 * upsert cache change. An ActionErrorException is turned into a failed result that carries its
 * error response.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using Velrilin.Attachments.Vista.Exceptions;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.add_estimate
{
    public class Handler : FormBasedActionHandler<PcoLineEstimateKey>
    {
        /// <summary>
        /// Created once per handler, so CreateForm and HandleQueuedActionAsync both go through the
        /// same helper instance.
        /// </summary>
        private readonly EstimateFormDataHandler _estimateFormDataHandler;
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            _estimateFormDataHandler = new EstimateFormDataHandler(logger);
        }

        protected override async Task<FormResult<PcoLineEstimateKey, PriviNia.Core.SystemInterface.ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                var key = _estimateFormDataHandler.Add(form, inputObject, transaction);
                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(key, actionName: "upsert");
                return Success(key, cacheChanges);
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
