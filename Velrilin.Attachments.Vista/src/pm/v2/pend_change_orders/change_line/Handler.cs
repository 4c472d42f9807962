/*
 * Handles the queued change action for a single pending change order line by passing the form and
 * input to ItemFormDataHandler.ChangeAsync inside the given transaction. The resulting natural key
 * is turned into upsert cache changes and returned with a success result. A KeyNotFoundException
 * from the change path becomes a not-found result, and an ActionErrorException becomes a failed
 * result with its error response. CreateForm hands form building to the same item handler.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.change_line
{
    public class Handler : FormBasedActionHandler<ActionSuccess>
    {
        /// <summary>
        /// Created once in the constructor and shared by CreateForm and the action method.
        /// </summary>
        private readonly ItemFormDataHandler _itemFormDataHandler;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
            _itemFormDataHandler = new ItemFormDataHandler(systemConfig, logger);
        }

        protected override async Task<FormResult<ActionSuccess, PriviNia.Core.SystemInterface.ActionErrorResponseV1>> HandleQueuedActionAsync(FormTooling.Form form, IDbTransaction transaction, Newtonsoft.Json.Linq.JObject inputObject)
        {
            try
            {
                //Use the Form to change data
                var naturalKey = await _itemFormDataHandler.ChangeAsync(form, inputObject, transaction);

                //Build Cache Changes from natural key if successful
                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(naturalKey, "upsert");

                // Unlike the header handler, a null key is not turned into not-found here. It only
                // sets Success to false, and the result still goes through Success with cache
                // changes built from that key.
                var result = new ActionSuccess { Success = naturalKey != null };
                return Success(result, cacheChanges);
            }
            catch (KeyNotFoundException)
            {
                // Here not-found is signalled by this exception from the change path rather than
                // by a null key.
                return NotFound().WithError("No records for provided key found in Vista DB");
            }
            catch(ActionErrorException ex)
            {
                return Failed(ex.ErrorResponse);
            }
        }

        protected override FormTooling.Form CreateForm(IDbTransaction transaction)
        {
            return _itemFormDataHandler.CreateForm(transaction);
        }
    }
}
