/*
 * Maps each HQAttachment row that belongs to a request for information onto a conformed Attachment
 * row. The source row is joined to PmRequestForInfo by service database id and organization. That
 * join leads on to the conformed RequestForInformation, whose Id becomes the attachment's
 * RelatedRecordId. Only rows passing the SourceWhere filter at the end take part.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;
using Attachment = PriviNia.Core.ConformedDbModels.Attachment;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed.AttachmentSyncs
{
    public class RfiAttachmentToConformedAttachment : ViewpointTableRelationshipDefinitionBase<HQAttachment, Attachment>
    {
        public RfiAttachmentToConformedAttachment(
            int serviceId, 
            int organizationId, 
            SyncOptions syncOptions, 
            AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext) { }

        public RfiAttachmentToConformedAttachment(
            ISqlGeneratorExecutionContext executionContext, 
            ITableProvider tableProvider, 
            AccountDbContext conformedContext, 
            ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext) { }

        public override void DefineObjectRelationship()
        {
            SourceField(hqA => hqA.UploadedFileId).IsEqualTo(a => a.UploadedFileId).IsUsedInChangeCompare();
            // Description is copied as it is, with no fallback, so a null description gives a null
            // FileName.
            SourceField(hqA => hqA.Description).IsEqualTo(a => a.FileName).IsUsedInChangeCompare();
            SourceField(hqA => hqA.LocalFilePath).IsEqualTo(a => a.FileUrl).IsUsedInChangeCompare();

            // This is an inner join, so an attachment whose RelatedRecordServiceDbId and
            // OrganizationId match no PmRequestForInfo row is left out entirely.
            var innerJoin = InnerJoin<PmRequestForInfo>()
                .On(SourceTable, (rfi, attachment) => 
                    rfi.ServiceDbId == attachment.RelatedRecordServiceDbId
                    && rfi.OrganizationId == attachment.OrganizationId);

            // The conformed lookup is also inner, so an RFI that exists in the source but has no
            // conformed row drops its attachments too.
            var conformedRfi = ConformedTableFor<RequestForInformation>(innerJoin, JoinType.Inner);

            // Make sure that we are getting the right RFI.  We're checking the foreign key(s)...
            SourceField(conformedRfi, s => s.Id).IsEqualTo(a => a.RelatedRecordId);

            // Every row gets this same constant table reference, which marks what kind of record
            // RelatedRecordId points at.
            DestinationField(a => a.ConformedRecordTableName)
                .TransformsDirectlyTo(AttachmentTableReference.RequestForInformation);

            // Both conditions must hold. A "PMRI" attachment whose FileMovedFromUploadedFiles is
            // false or null is excluded.
            SourceWhere(hqA => hqA.TableName == "PMRI" && hqA.FileMovedFromUploadedFiles == true);
        }
    }
}
