/*
 * Handles a queued action that adds an AP invoice. The input JSON becomes an Invoice, blank dates
 * and descriptions are filled in, and the invoice is sent through the MBXML client. If the reply
 * is an error whose message holds warning text and the invoice does not ask to fail on warnings,
 * the request is rebuilt with that text and sent once more. On success, the new invoice number is
 * used to read the stored record over the open SQL connection; that record supplies both the
 * output ID and a cache upsert. Any exception becomes a failed outcome carrying its message.
 */
using FluentValidation;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2._Models;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add_v2
{
    public class AddInvoiceV2ActionHandler : ActionHandlerBase
    {
        private readonly IMbxmlClient _mbxmlApiClient;
        public AddInvoiceV2ActionHandler(
            ILogger logger,
            IOrganizationContext organizationContext,
            Sage100SystemConfig sage100SystemConfig,
            IMbxmlClient mbxmlApiClient)
            : base(logger, organizationContext, sage100SystemConfig)
        {
            _mbxmlApiClient = mbxmlApiClient;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            QueuedActionHandlerOutcome result;
            try
            {
                // A deserialization error reaches the catch below and is reported as a failed
                // outcome with the exception message.
                Invoice inputData = Newtonsoft.Json.JsonConvert.DeserializeObject<Invoice>(actionInstance.InputJson);
                // The connection is opened before any MBXML call and stays open until the invoice
                // record has been read back. The using block disposes it on every return path.
                using (var sqlConnection = SystemConfig.GetOpenConnection())
                {
                    // Defaults are filled before the request is built, because the request is
                    // built from these same fields.
                    SetDefaultValues(inputData);
                    //UPDATE CACHE BASED ON POST
                    int data;
                    XElement partialRequest = APInvoiceAddRq.GetPartialRequest(inputData);
                    (XElement completeRequest, XElement response) = _mbxmlApiClient.SubmitRequest(partialRequest);
                    MbxmlStatus status = new MbxmlStatus(response);
                    if (status.IsError())
                    {
                        // Captures the text that follows the last "warning message(s): " and
                        // starts with "(#". For a message ending "warning message(s): (#12) Due
                        // date passed", this yields "(#12) Due date passed"; with no match the
                        // result is empty.
                        System.Text.RegularExpressions.Match match = new System.Text.RegularExpressions.Regex(@"^.*warning message\(s\):\s(\(#.*)$").Match(status.StatusMessage);
                        string APIWarningMessage = match.Success ? match.Groups[1].Value : string.Empty;

                        // The warning retry happens only once. If the warning request also errors,
                        // that second status and envelope are what get logged and returned.
                        if (!string.IsNullOrEmpty(APIWarningMessage) && !inputData.FailOnWarnings)
                        {
                            inputData.APIWarningMessage = APIWarningMessage;
                            XElement partialRequestWarning = APInvoiceAddWithWarningRq.GetPartialRequest(inputData);
                            (completeRequest, response) = _mbxmlApiClient.SubmitRequest(partialRequestWarning);
                            status = new MbxmlStatus(response);
                            if (status.IsError())
                            {
                                return GetErrorReturn(completeRequest, response, status);
                            }
                            data = APInvoiceAddWithWarningRs.GetData(response);
                        }
                        else
                        {
                            return GetErrorReturn(completeRequest, response, status);
                        }
                    }
                    else
                    {
                        data = APInvoiceAddRs.GetData(response);
                    }

                    // data is the invoice number parsed from the reply. The record read back
                    // supplies the idnum that is returned as the interface ID.
                    var sageObject = InvoicesDataReader.GetSage100Object(data, sqlConnection);
                    var cacheOutput = GetCacheChanges(actionInstance, sageObject, "upsert");

                    result = QueuedActionHandlerOutcome.Successful(new
                    {
                        sage100_interface_id = sageObject["idnum"].ToString()
                    }, cacheOutput);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step, including a failed record read after the invoice was
                // accepted, are reported with only their message text and are not logged here.
                result = QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new System.Collections.Generic.List<ActionError>
                    {
                        new ActionError{ Text = ex.Message }
                    }
                });
            }

            return result;
        }

        /// <summary>
        /// Fills blanks in place: missing due and discount dates take the invoice date, and lines,
        /// job cost lines and equipment cost lines without a description take the invoice
        /// description. If any of the three line collections is null, the loop throws and the
        /// action fails.
        /// </summary>
        private static void SetDefaultValues(Invoice invoice)
        {
            // to set InvoiceDate when due date hasn't been provided
            if (invoice.DueDate == null)
            {
                invoice.DueDate = invoice.InvoiceDate;
            }
            // set discount date to invoice date if null this is required when vendor discount is selected
            if (invoice.DiscountDate == null)
            {
                invoice.DiscountDate = invoice.InvoiceDate;
            }
            // line items, job cost and equipment cost lines default to the invoice description
            foreach (var lineItem in invoice.LineItems)
            {
                if (lineItem.Description == null)
                {
                    lineItem.Description = invoice.Description;
                }
            }
            foreach (var jobCostLine in invoice.JobCostLines)
            {
                if (jobCostLine.Description == null)
                {
                    jobCostLine.Description = invoice.Description;
                }
            }
            foreach (var equipmentCostLine in invoice.EquipmentCostLines)
            {
                if (equipmentCostLine.Description == null)
                {
                    equipmentCostLine.Description = invoice.Description;
                }
            }
        }

        /// <summary>
        /// Logs the sent envelope and the reply, then returns a failed outcome whose only error
        /// text is the API status message.
        /// </summary>
        private QueuedActionHandlerOutcome GetErrorReturn(XElement completeRequest, XElement response, MbxmlStatus status)
        {
            Logger.ErrorResponse(completeRequest, response);
            return QueuedActionHandlerOutcome.Failed(new PriviNia.Core.SystemInterface.ActionErrorResponseV1
            {
                Code = "Unexpected Error",
                Errors = new System.Collections.Generic.List<PriviNia.Core.SystemInterface.ActionError>
                {
                    new PriviNia.Core.SystemInterface.ActionError{ Text = status.StatusMessage }
                }
            });
        }
    }
}
