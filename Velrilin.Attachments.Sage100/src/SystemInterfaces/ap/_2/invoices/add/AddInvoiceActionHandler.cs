/*
 * Handles a queued request to create a Sage 100 invoice. The input JSON is turned into an
 * AddInvoiceActionRequest and checked by AddInvoiceActionValidator, which uses the injected entity
 * validator. Only after that check passes is the invoice written through the invoice data writer.
 * A validation error or a write error ends the action as failed, and a successful write returns
 * the new invoice's idnum together with an upsert cache change.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Validation;
using Velrilin.Core.InterfaceSystem;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add
{
    public class AddInvoiceActionHandler : ActionHandlerBase
    {
        private IInvoicesDataWriter DataWriter { get; }
        private IEntityValidator EntityValidator { get; }

        public AddInvoiceActionHandler(ILogger logger, IOrganizationContext organizationContext, Sage100SystemConfig sage100SystemConfig, IInvoicesDataWriter dataWriter, IEntityValidator entityValidator) : base(logger, organizationContext, sage100SystemConfig)
        {
            DataWriter = dataWriter;
            EntityValidator = entityValidator;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var invoice = JsonConvert.DeserializeObject<AddInvoiceActionRequest>(actionInstance.InputJson);

            var validationResult = await new AddInvoiceActionValidator(EntityValidator).ValidateAsync(invoice, cancellationToken);

            //first validate that the input json has all the required information for the Sage 100 entity
            if (!validationResult.IsValid)
            {
                // Each validation error becomes one string that joins the property name, the value
                // that was tried and the validator's message.
                return 
                    QueuedActionHandlerOutcome.Failed(new { errors = validationResult.Errors.Select(e => 
                        $"Property: {e.PropertyName} Input Value: {e.AttemptedValue} Message: {e.ErrorMessage}") });
            }

            var dataWriterResult = DataWriter.CreateInvoice(invoice);

            // If the writer reports any errors, the action fails. The writer's errors are passed
            // on as they are, without the formatting used for validation errors.
            if (dataWriterResult.Errors.IsAny())
            {
                return QueuedActionHandlerOutcome.Failed(new { errors = dataWriterResult.Errors });
            }

            // The cache change is built from the object the writer returned, not from the request,
            // so it reflects what was actually stored.
            var cacheChanges = GetCacheChanges(actionInstance, dataWriterResult.ResultObject, "upsert");

            // The response carries only the idnum taken from the written object.
            return QueuedActionHandlerOutcome.Successful(new { id = dataWriterResult.ResultObject["idnum"]}, cacheChanges);
        }
    }
}
