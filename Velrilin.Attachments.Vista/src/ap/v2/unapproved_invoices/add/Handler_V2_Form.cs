/*
 * Creates an unapproved AP invoice header, and optionally its line items, inside one database
 * transaction, then reports the saved keys and cache changes. The header form is added for the
 * input APCo and given the next UISeq for that company and month and an InvStatus of 0. It is then
 * mapped from the input and saved, and line items are attached to the saved header record. Any
 * failed step returns before Commit, so disposing the transaction rolls back everything written so
 * far. Action errors pass their response through, and other exceptions are logged and returned
 * with their message and stack trace.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ap.v2.unapproved_invoices;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Velrilin.Attachments.Vista.FormToolingV2.FormExtensions;
namespace Velrilin.Attachments.Vista.ap.v2.unapproved_invoices.add
{
    public class Handler_V2_Form : ApUnApprovedInvoiceActionHandlerBase_V2_Form
    {
        public Handler_V2_Form(ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) :
            base(actionProcessorServiceConfig, systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Runs the synchronous handler on the calling thread and wraps its outcome in a completed
        /// task.
        /// </summary>
        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken) =>
            Task.FromResult(HandleQueuedAction(actionInstance, cancellationToken));

        public override QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (var connection = GetOpenConnection())
                using (var transaction = connection.BeginTransaction())
                {
                    var inputJson = JObject.Parse(actionInstance.InputJson);

                    var form = GetApHeaderForm(transaction);
                    int APCo = inputJson.SelectToken("APCo").Value<int>();
                    form.Add(transaction, APCo);
                    form.SetAllFormPropertiesToActive();
                    // The sequence is requested within the same transaction as the insert, using
                    // the month from the input's UIMth.
                    int UISeq = GetNextSequenceNumber(APCo, inputJson.SelectToken("UIMth").Value<DateTime>(), transaction);
                    form.SetFormPropertyAndActivate("UISeq", UISeq, transaction);
                    form.SetFormPropertyAndActivate("InvStatus", 0, transaction);

                    var (isSuccessful, records, vResults) = MapAndSaveInvoiceHeader(form, inputJson, transaction);

                    if (!isSuccessful)
                    {
                        return QueuedActionHandlerOutcome.Failed(vResults.ConvertToDefaultActionErrorResponse());
                    }

                    // The first saved record supplies the keys for the line items and the
                    // response. An empty result throws here and ends in the generic catch.
                    var insertResults = records.First();

                    // Lines are optional: a missing or empty LineItems array leaves the header
                    // alone, while a non-array value fails the cast and ends in the generic catch.
                    if (inputJson["LineItems"] != null && ((JArray)inputJson["LineItems"]).Any())
                    {
                        var (isSuccessAdd, _, vResult) = AddLineItemsToInvoice(inputJson, insertResults, transaction);

                        if (!isSuccessAdd)
                        {
                            return QueuedActionHandlerOutcome.Failed(vResult.ConvertToDefaultActionErrorResponse());
                        }
                    }
                    transaction.Commit();

                    // Keys are read from the saved record rather than the input, so the response
                    // carries the stored values, such as the assigned UISeq and KeyID.
                    var UISequence = int.Parse(insertResults["UISeq"].ToString());
                    var date = insertResults["UIMth"].ToString();
                    var AP_Co = int.Parse(insertResults["APCo"].ToString());
                    var KeyId = long.Parse(insertResults["KeyID"].ToString());

                    var changes = GetCacheChanges(
                        AP_Co,
                        KeyId);

                    return QueuedActionHandlerOutcome.Successful(new
                    {
                        co = AP_Co,
                        invoiceDate = date,
                        invoiceSequence = UISequence,
                        invoiceKeyId = KeyId
                    }, changes);
                }
            }
            catch (ActionErrorException ex)
            {
                return QueuedActionHandlerOutcome.Failed(ex.ErrorResponse);
            }
            catch (System.Exception ex)
            {
                Logger.Warn(ex.Message, ex);
                return QueuedActionHandlerOutcome.Failed(new { errors = new[] { new { description = ex.Message, exceptiondetails = ex.StackTrace } } });
            }
        }
    }
}
