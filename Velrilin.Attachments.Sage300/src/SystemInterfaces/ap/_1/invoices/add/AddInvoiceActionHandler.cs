/*
 * Handles a queued action by parsing attachment input from the action instance's JSON and passing
 * it to the accounts-payable service, along with the SkipDatabaseUpdate flag from the
 * add-attachment config. Any exception from parsing or from the service is logged and turned into
 * a Failed outcome carrying the same message, so it does not propagate to the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.Attachments.Sage300.Extensions;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.Services;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.add
{
    public class AddInvoiceActionHandler : ActionHandlerBase
    {
        private readonly Sage300ActionProcessorServiceConfig _actionProcessorServiceConfig;
        private readonly IAccountsPayableService _accountsPayableService;

        public AddInvoiceActionHandler(Sage300ActionProcessorServiceConfig actionProcessorServiceConfig, Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IAccountsPayableService accountsPayableService) : base(systemConfig, logger, organizationContext)
        {
            _actionProcessorServiceConfig = actionProcessorServiceConfig;
            _accountsPayableService = accountsPayableService;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Declared outside the try so the catch can serialize it into the error; it is still
            // null there if parsing threw, and then serializes as "null".
            Velrilin.SystemInterface.Sage300.ap.v1.data.invoices.actions.add_attachments.AddAttachmentsActionInput addAttachmentActionInput = null;

            try
            {
                addAttachmentActionInput = actionInstance.GetAddAddAttachmentsActionInputFromInputJson();

                // Returns the service's outcome unchanged; the config flag is read on each call.
                return await _accountsPayableService.HandleInvoiceAddAttachmentAction(addAttachmentActionInput, _actionProcessorServiceConfig.Invoice_AddAttachment_Config.SkipDatabaseUpdate);
            }
            catch (Exception e)
            {
                // Interpolating the exception writes its full ToString text, including the stack
                // trace and inner exceptions.
                var errorMessage = $"An exception occured trying to run the AddAttachmentActionHandler. ActionInput: {JsonConvert.SerializeObject(addAttachmentActionInput)} " + $"Exception: {e}";
                Logger.Error(errorMessage);

                // The error text returned to the queue is the same text that was logged.
                return QueuedActionHandlerOutcome.Failed(new Velrilin.SystemInterface.Sage300.ap.v1.data.invoices.actions.add_attachments.AddAttachmentActionFailureResponse
                {
                    Error = errorMessage
                });
            }
        }
    }
}
