/*
 * Runs a queued action that creates and posts an invoice batch. It reads the input from the
 * action's JSON, passes it to IAccountsPayableService.HandleInvoiceBatchCreateAndPostAction and
 * returns that outcome. An exception thrown by the service is turned into a Failed outcome tagged
 * with the input's Batch, so the caller gets an outcome rather than the exception.
 */
using System;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.Extensions;
using Velrilin.Attachments.Sage300.Services;
using Velrilin.Core.InterfaceSystem;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.add
{
    public class AddInvoiceBatchActionHandler : ActionHandlerBase
    {
        private readonly IAccountsPayableService _accountsPayableService;
        public AddInvoiceBatchActionHandler(Sage300SystemConfig systemConfig, ILogger logger
            , IOrganizationContext organizationContext, IAccountsPayableService accountsPayableService) 
            : base(systemConfig, logger, organizationContext)
        {
            _accountsPayableService = accountsPayableService;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Parsing sits outside the try, so an error while reading the input JSON propagates to
            // the caller instead of becoming a Failed outcome.
            var actionInput = actionInstance.GetInvoiceBatchCreateActionInputFromInputJson();

            try
            {
                return await _accountsPayableService.HandleInvoiceBatchCreateAndPostAction(actionInput);
            }
            catch (TimeoutException ex)
            {
                // A timeout logs and returns only the exception message, without the input or a
                // stack trace.
                Logger.Error(ex.Message);
                return QueuedActionHandlerOutcome.Failed(new InvoiceBatchActionResponseFailure
                {
                    Batch = actionInput.Batch,
                    Errors = new System.Collections.Generic.List<InvoiceBatchActionResponseFailureError>
                    {
                        new InvoiceBatchActionResponseFailureError
                        {
                            Message = ex.Message
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // For any other exception, the message embeds the whole serialized input and
                // ex.ToString(), which includes the type, message and stack trace. The same text
                // is both logged and returned as the error message.
                var errMsg =
                    $"An exception occured trying to run the CreateAndPostActionHandler. ActionInput: {JsonConvert.SerializeObject(actionInput)} " +
                    $"Exception: {ex}";

                Logger.Error(errMsg);
                return QueuedActionHandlerOutcome.Failed(new InvoiceBatchActionResponseFailure
                {
                    Batch = actionInput.Batch,
                    Errors = new System.Collections.Generic.List<InvoiceBatchActionResponseFailureError>
                    {
                        new InvoiceBatchActionResponseFailureError
                        {
                            Message = errMsg
                        }
                    }
                });
            }
        }
    }
}
