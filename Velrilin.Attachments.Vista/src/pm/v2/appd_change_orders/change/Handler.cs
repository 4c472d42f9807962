/*
 * Updates an existing header through HeaderFormDataHandler.Change within the supplied transaction.
 * The caller gets only a Success flag, while the returned AcoKey is used solely to build the cache
 * changes. A KeyNotFoundException becomes NotFound with a "KeyID" field error, an
 * ActionErrorException passes its response through, and anything else becomes UnexpectedError with
 * the exception message.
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

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders.change
{
    public class Handler : FormBasedActionHandler<ActionSuccess>
    {
        private readonly HeaderFormDataHandler _headerFormDataHandler;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            _headerFormDataHandler = new HeaderFormDataHandler(systemConfig, logger);
        }

        protected override async Task<FormResult<ActionSuccess, PriviNia.Core.SystemInterface.ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                // Change receives the transaction before the input object, which is the reverse of
                // the line and estimate handlers' order.
                AcoKey aco = _headerFormDataHandler.Change(form, transaction, inputObject);

                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(aco);
                var success = new ActionSuccess(){Success = true};
                return Success(success, cacheChanges);
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                return NotFound()
                    .WithError("KeyID", "No records for provided key found in Vista DB");
            }
            catch (ActionErrorException ex)
            {
                return Failed(ex.ErrorResponse);
            }
            catch (System.Exception ex)
            {
                // Unlike the add handlers, other failures here are reported as UnexpectedError
                // rather than BadRequest.
                return UnexpectedError()
                    .WithError(ex.Message);
            }
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return _headerFormDataHandler.CreateForm(transaction);
        }

    }
}
