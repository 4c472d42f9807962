/*
 * Handles a queued action that adds a line to a pending change order. It builds the item form,
 * then adds a line from the input JSON inside the supplied transaction. It returns the new line's
 * key together with cache changes tagged "upsert". An ActionErrorException becomes a failed result
 * carrying its error response, while other exceptions propagate to the caller.
 */
using System.Data;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using JObject = Newtonsoft.Json.Linq.JObject;


namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.add_line
{
    /// <summary>
    /// The generic argument PcoLineKey is the key type carried by a successful result.
    /// </summary>
    public class Handler : FormBasedActionHandler<PcoLineKey>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override async Task<FormResult<PcoLineKey, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                // Add returns the key of the line it wrote, and that key then drives the cache
                // change list.
                var lineKey = new ItemFormDataHandler(SystemConfig, Logger).Add(form, inputObject, transaction);
                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger)
                    .GetCacheChanges(lineKey, "upsert");

                return Success(lineKey, cacheChanges);
            }
            catch (ActionErrorException ex)
            {
                // Only ActionErrorException is converted; it already holds the error response to
                // return.
                return Failed(ex.ErrorResponse);
            }
        }

        // FormBasedActionHandler
        protected override Form CreateForm(IDbTransaction transaction)
        {
            // A separate ItemFormDataHandler instance creates the form, and that form is later
            // passed to Add.
            return new ItemFormDataHandler(SystemConfig, Logger).CreateForm(transaction);
        }
    }
}
