/*
 * Updates an estimate through EstimateFormDataHandler.Change within the supplied transaction. It
 * returns only a Success flag; the AcoEstimateKey it gets back is used just to compute cache
 * changes. A missing key becomes NotFound with a plain message, an ActionErrorException keeps its
 * prepared response, and any other exception becomes UnexpectedError.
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

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders.change_estimate
{
    public class Handler : FormBasedActionHandler<ActionSuccess>
    {
        private readonly EstimateFormDataHandler _estimateFormDataHandler;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            // EstimateFormDataHandler is built without the system config or logger, unlike the
            // header and line handlers.
            _estimateFormDataHandler = new EstimateFormDataHandler();
        }

        protected override async Task<FormResult<ActionSuccess, PriviNia.Core.SystemInterface.ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                // The input object comes before the transaction in this call.
                AcoEstimateKey aco = _estimateFormDataHandler.Change(form, inputObject, transaction);

                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(aco);
                var success = new ActionSuccess(){Success = true};
                return Success(success, cacheChanges);
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // The message is passed without a field name, unlike the "KeyID" field error in
                // the header change handler.
                return NotFound()
                    .WithError("No records for provided key found in Vista DB");
            }
            catch (ActionErrorException ex)
            {
                return Failed(ex.ErrorResponse);
            }
            catch (System.Exception ex)
            {
                // Only the exception message reaches the result; the exception type and stack
                // trace are dropped.
                return UnexpectedError()
                    .WithError(ex.Message);
            }
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return _estimateFormDataHandler.CreateForm(transaction);
        }

    }
}
