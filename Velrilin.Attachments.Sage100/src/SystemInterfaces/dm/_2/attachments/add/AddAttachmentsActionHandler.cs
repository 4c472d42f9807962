/*
 * Handles a queued request to add a document attachment. It reads owner and detail fields from the
 * action's input JSON, asks the document management service to attach the file, and reports the
 * stored attachment together with an upsert cache change. Any exception from the attach call or
 * from computing the cache change becomes a Failed outcome that carries the error text.
 */
using System;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using ChangeAndDeletionTooling;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.dm.v2.attachments;
using Velrilin.Core.InterfaceSystem;
using System.Threading.Tasks;
using ActionInstance = Velrilin.Core.InterfaceSystem.ActionInstance;
using SystemInterface = PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.dm._2.attachments.add
{
    public class AddAttachmentsActionHandler : ActionHandlerBase
    {
        private IDocumentManagementService DocumentManagementService { get; }

        public AddAttachmentsActionHandler(
            ILogger logger, 
            IOrganizationContext organizationContext,
            Sage100SystemConfig systemConfig,
            IDocumentManagementService documentManagementService)
            : base(logger, organizationContext, systemConfig)
        {
            DocumentManagementService = documentManagementService;
        }

        public override async System.Threading.Tasks.Task<SystemInterface.QueuedActionHandlerOutcome> HandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, System.Threading.CancellationToken cancellationToken)
        {
            // Parsing happens before the try block. Malformed JSON, a missing detail object or a
            // missing read_only value therefore throws out of this method instead of producing a
            // Failed outcome.
            var token = JObject.Parse(actionInstance.InputJson);
            var filenameOrURL = token["detail"]["file_name_or_url"]?.ToString(); 
            // read_only must be present and must parse as a boolean. A JSON true becomes the
            // string "True", which bool.Parse accepts.
            var readOnly = bool.Parse(token["detail"]["read_only"].ToString());
            // The source file location comes from the top-level file_bytes_url, not from the
            // detail object, and it may be null.
            var parentFileLink = token["file_bytes_url"]?.ToString();
            
            var ownersTable = token["attachment_owners_table"]?.ToString();
            var ownerRecordId = token["attachment_owners_record_id"]?.ToString();
            var ownerParentTable = token["owners_parent_table"]?.ToString();
            var ownerParentRecId = token["owners_parent_record_id"]?.ToString();

            var details = new LinkDocumentDetail()
            {
                OwnersTable = ownersTable,
                OwnersRecordId = ownerRecordId,
                OwnersParentTable = ownerParentTable,
                OwnersParentRecordId = ownerParentRecId,
                AttachmentDate = token["detail"]["date_attachment_was_added"]?.ToString(),
                AttachmentDescription = token["detail"]["description_of_attachment"]?.ToString(),
                AttachmentTarget = token["detail"]["file_name_or_url"]?.ToString()
            };

            JObject attachmentInstance;
            object changes;

            try
            {
                // The value of file_name_or_url is used twice: once as the detail's
                // AttachmentTarget and once as the separate file name or URL argument.
                attachmentInstance = await DocumentManagementService.AttachDocument(details, SystemConfig.AttachmentBaseDirectory, filenameOrURL, readOnly, parentFileLink);

                // This call is inside the try block, so a failure while building the cache changes
                // also yields a Failed outcome.
                changes = GetCacheChanges(actionInstance, attachmentInstance, "upsert");
            }
            catch (Exception e)
            {
                return SystemInterface
                    .QueuedActionHandlerOutcome
                    .Failed(new
                    {
                        errors = new [] { e.Message + " " + e.InnerException?.Message} 
                    });
            }

            return SystemInterface
                .QueuedActionHandlerOutcome
                .Successful(GetDocumentAttachmentResponse(attachmentInstance), changes);
        }
    }
}
