/*
 * Handles the queued change action for a pending change order header by passing the form and entry
 * to HeaderFormDataHandler.ChangeAsync inside the given transaction. A null natural key from that
 * call becomes a not-found result. Otherwise the key is turned into upsert cache changes and
 * returned with a success result. An ActionErrorException becomes a failed result carrying its
 * error response, and CreateForm hands form building to the same header handler.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using System.Data;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.change
{
    public class Handler : FormBasedActionHandler<ActionSuccess>
    {
        /// <summary>
        /// Built once per Handler from the same config and logger, and shared by CreateForm and the
        /// action method.
        /// </summary>
        private readonly HeaderFormDataHandler _headerFormDataHandler;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
            _headerFormDataHandler = new HeaderFormDataHandler(systemConfig, logger);
        }

        protected override async Task<FormResult<ActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(
            FormTooling.Form form, IDbTransaction transaction, Newtonsoft.Json.Linq.JObject entryObject)
        {
            try
            {
                var naturalKey = await _headerFormDataHandler.ChangeAsync(form, transaction, entryObject);
                if (naturalKey == null)
                {
                    return NotFound().WithError("No records for provided key found in Vista DB");
                }
                //Build Cache Changes from natural key if successful
                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(naturalKey, "upsert");

                // The earlier return rules out a null naturalKey here, so Success is always true.
                var result = new ActionSuccess { Success = naturalKey != null };
                return Success(result, cacheChanges);
            }
            catch (ActionErrorException ex)
            {
                // Only ActionErrorException is caught; any other exception leaves the method.
                return Failed(ex.ErrorResponse);
            }
        }

        protected override FormTooling.Form CreateForm(IDbTransaction transaction)
        {
            return _headerFormDataHandler.CreateForm(transaction);
        }
    }
}
