/*
 * Attaches a document to an existing Sage 100 invoice when a queued action asks for it. The
 * input's __key.idnum is used to find the invoice header through the data writer. The header's
 * recnum and vndnum then fill a LinkDocumentDetail, which ties the document to the invoice record
 * in acpinv and to its vendor in actpay. The document management service does the attaching under
 * the configured base directory, and its result becomes both the response and an upsert cache
 * change. If the invoice is missing or the attach throws, the action ends as failed with a
 * message.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.dm.v2.attachments;
using Velrilin.Core.InterfaceSystem;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add_attachment
{
    public class AddInvoiceAttachmentActionHandler : ActionHandlerBase
    {
        private IDocumentManagementService DocumentManagementService { get; }
        private IInvoicesDataWriter DataWriter { get; }

        public AddInvoiceAttachmentActionHandler(ILogger logger, IOrganizationContext organizationContext, Sage100SystemConfig sage100SystemConfig, IDocumentManagementService documentManagementService, IInvoicesDataWriter dataWriter) : base(logger, organizationContext, sage100SystemConfig)
        {
            DocumentManagementService = documentManagementService;
            DataWriter = dataWriter;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var inputJToken = JObject.Parse(actionInstance.InputJson);

            // Only the last lookup is guarded against null, so the detail object itself must be
            // present or this line throws.
            var fileNameOrUrl = inputJToken["detail"]["file_name_or_url"]?.ToString();
            // read_only has no null guard and must parse as true or false, in any letter case.
            // Otherwise the exception is thrown here, before the try below, and leaves the handler
            // instead of producing a Failed outcome.
            var readOnly = bool.Parse(inputJToken["detail"]["read_only"].ToString());
            var fileBytesUrl = inputJToken["file_bytes_url"]?.ToString();

            // The invoice is found by its internal idnum, while the link detail below uses the
            // header's recnum.
            var invoiceNum = inputJToken["__key"]["idnum"]?.ToString();
            var invoice = DataWriter.GetInvoiceHeader(invoiceNum);

            if (invoice == null)
            {
                return QueuedActionHandlerOutcome.Failed(new { errors = new[] { "Unable to attach document to Invoice. No Invoice with idnum "
                    + invoiceNum + " was found in Sage 100." } });
            }

            // The header is read by its raw column names, recnum and vndnum, not by the readable
            // aliases the data reader produces.
            var linkDocumentDetail = new LinkDocumentDetail
            {
                OwnersTable = "acpinv", //static invoice table
                OwnersRecordId = invoice["recnum"]?.ToString(),
                OwnersParentTable = "actpay", //static vendor table type, used when attaching a document to an invoice
                OwnersParentRecordId = invoice["vndnum"]?.ToString(), //the primary key to the vendor records.  
                AttachmentDate = inputJToken["detail"]["date_attachment_was_added"]?.ToString(),
                AttachmentDescription = inputJToken["detail"]["description_of_attachment"]?.ToString(),
                AttachmentTarget = inputJToken["detail"]["file_name_or_url"]?.ToString()
            };

            JObject attachmentEntityResult;
            // Both variables are declared outside the try so the success return can use them. They
            // are set only when the attach succeeds, and every failure path returns before
            // reaching that line.
            object cacheChanges = null;
            try
            {
                attachmentEntityResult = await DocumentManagementService.AttachDocument(linkDocumentDetail, SystemConfig.AttachmentBaseDirectory, fileNameOrUrl, readOnly, fileBytesUrl);
                cacheChanges = GetDmAttachmentCacheChanges(attachmentEntityResult, "upsert");
            }
            catch (System.Exception ex)
            {
                // The outer and inner messages are joined with a space; when there is no inner
                // exception, the text simply ends with a trailing space.
                return QueuedActionHandlerOutcome.Failed(new { errors = new[] { ex.Message + " " + ex.InnerException?.Message } });
            }

            // The response is built from the attachment entity the service returned.
            return QueuedActionHandlerOutcome.Successful(GetDocumentAttachmentResponse(attachmentEntityResult), cacheChanges);
        }
    }
}
