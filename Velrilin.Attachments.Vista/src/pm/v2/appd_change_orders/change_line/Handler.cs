/*
 * Updates an existing line through LineFormDataHandler.Change within the supplied transaction. It
 * reports only a Success flag, while the returned AcoLineKey feeds the cache-change builder. A
 * KeyNotFoundException maps to NotFound, an ActionErrorException passes its prepared response
 * through, and any other exception becomes UnexpectedError carrying its message.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core;
using System;
using System.Data;
using System.Threading.Tasks;
using GnetLogger;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Utils;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Form;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders.change_line
{
    public class Handler : FormBasedActionHandler<ActionSuccess>
    {
        private readonly LineFormDataHandler _lineFormDataHandler;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            // Unlike the add_line handler, this one keeps a single LineFormDataHandler that both
            // CreateForm and Change use.
            _lineFormDataHandler = new LineFormDataHandler(systemConfig, logger);
        }

        protected override async Task<FormResult<ActionSuccess, PriviNia.Core.SystemInterface.ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                AcoLineKey aco = _lineFormDataHandler.Change(form, inputObject, transaction);
                // The cache changes are derived from the line key, even though that key is not
                // returned to the caller.
                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(aco);
                var success = new ActionSuccess(){Success = true};    
                return Success(success, cacheChanges);
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // The NotFound error carries a message with no field name, matching the estimate
                // handler.
                return NotFound()
                    .WithError("No records for provided key found in Vista DB");
            }
            catch (ActionErrorException ex)
            {
                return Failed(ex.ErrorResponse);
            }
            catch (System.Exception ex)
            {
                // Exceptions other than the two above end here, and only their message is kept in
                // the result.
                return UnexpectedError()
                    .WithError(ex.Message);
            }
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return _lineFormDataHandler.CreateForm(transaction);
        }

    }
}
