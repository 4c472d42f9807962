/*
 * Adds a line through LineFormDataHandler inside the supplied transaction. It returns the
 * resulting AcoLineKey as the success payload, along with the cache changes built from that key.
 * Known action errors keep their prepared response, and any other exception becomes a bad request
 * with its message.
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

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders.add_line
{
    public class Handler : FormBasedActionHandler<AcoLineKey>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }
        
        protected override async Task<FormResult<AcoLineKey, PriviNia.Core.SystemInterface.ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                // A fresh LineFormDataHandler is built on every call, both here and in CreateForm.
                // No instance is kept between calls.
                AcoLineKey actionResponse = new LineFormDataHandler(SystemConfig, Logger).Add(form, inputObject, transaction);
                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(actionResponse);
                return Success(actionResponse, cacheChanges);
            }
            catch (ActionErrorException ex)
            {
                return Failed(ex.ErrorResponse);
            }
            catch (Exception ex)
            {
                // Unexpected exceptions map to BadRequest here, the same as in the header add
                // handler. The change handlers use UnexpectedError instead.
                return BadRequest()
                    .WithError(ex.Message);
            }
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return new LineFormDataHandler(SystemConfig, Logger).CreateForm(transaction);
        }
    }
}
