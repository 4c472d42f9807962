/*
 * Maps each HQAttachment row that belongs to a submittal onto a conformed Attachment row. The
 * source Submittal is found by service database id and organization, and from it the conformed
 * Submittal is found. That conformed Submittal's Id is written to RelatedRecordId. Both lookups
 * are inner joins, and the SourceWhere filter limits which attachment rows are considered.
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
    public class SubmittalAttachmentToConformedAttachment : ViewpointTableRelationshipDefinitionBase<HQAttachment, Attachment>
    {
        public SubmittalAttachmentToConformedAttachment(
            int serviceId,
            int organizationId,
            SyncOptions syncOptions,
            AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext) { }

        public SubmittalAttachmentToConformedAttachment(
            ISqlGeneratorExecutionContext executionContext,
            ITableProvider tableProvider,
            AccountDbContext conformedContext,
            ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext) { }

        public override void DefineObjectRelationship()
        {
            SourceField(hqA => hqA.UploadedFileId).IsEqualTo(a => a.UploadedFileId).IsUsedInChangeCompare();
            // OrigFileName is used only when Description is null. For example, Description null
            // and OrigFileName "plan.pdf" gives FileName "plan.pdf", while a non-null Description
            // always wins.
            SourceField(hqA => hqA.Description ?? hqA.OrigFileName).IsEqualTo(a => a.FileName).IsUsedInChangeCompare();
            SourceField(hqA => hqA.LocalFilePath).IsEqualTo(a => a.FileUrl).IsUsedInChangeCompare();

            // This is an inner join, so attachments with no source Submittal matching
            // RelatedRecordServiceDbId within the same organization produce no row.
            var innerJoin = InnerJoin<PriviNia.Partners.Selrotix.Models.Submittal>()
                .On(SourceTable, (submittal, attachment) =>
                    submittal.ServiceDbId == attachment.RelatedRecordServiceDbId
                    && submittal.OrganizationId == attachment.OrganizationId);

            // JoinType.Inner here means a source submittal that has no conformed counterpart yet
            // also drops its attachments.
            var conformedSubmittal = ConformedTableFor<PriviNia.Core.ConformedDbModels.Submittal>(innerJoin, JoinType.Inner);

            // Make sure that we are getting the right submittal.  We're checking the foreign key(s)...
            SourceField(conformedSubmittal, s => s.Id).IsEqualTo(a => a.RelatedRecordId);

            // This constant tags every produced attachment as related to a submittal, to match
            // RelatedRecordId above.
            DestinationField(a => a.ConformedRecordTableName)
                .TransformsDirectlyTo(AttachmentTableReference.Submittal);

            // "PMSM" rows are taken only when FileMovedFromUploadedFiles is exactly true; a false
            // or null value excludes them.
            SourceWhere(hqA => hqA.TableName == "PMSM" && hqA.FileMovedFromUploadedFiles == true);
        }
    }
}
