/*
 * Defines how conformed attachments linked to requests for information become HQAttachment rows.
 * DefineObjectRelationship maps the file fields and links each attachment to the destination copy
 * of its request for information through two inner joins. It also limits the source to attachments
 * whose conformed table name is the request-for-information reference.
 * DefineObjectRelationshipForInsertsOnly adds constant values set only when a row is inserted,
 * including the company id taken from the injected configuration.
 */
using System;
using System.Data.Entity;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.Scheduler;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;

using PriviNia.Processors;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.AttachmentSyncs
{
    // ReSharper disable once UnusedMember.Global
    internal class RfiAttachmentToHqAttachmentSdb : ViewpointConformedToSdbRelationship<Core.ConformedDbModels.Attachment, PriviNia.Partners.Selrotix.Models.HQAttachment>
    {
        /// <summary>
        /// Supplies the company id written on inserted rows.
        /// </summary>
        private CompanyGroupConfiguration CompanyConfig { get; }

        /// <summary>
        /// Both constructors forward everything except the company configuration to the matching
        /// base constructor; the configuration must be non-null before the insert definitions run,
        /// because CompanyId is read there.
        /// </summary>
        public RfiAttachmentToHqAttachmentSdb(int serviceId,
            int organizationId,
            CompanyGroupConfiguration companyConfig,
            SyncOptions syncOptions,
            AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyConfig = companyConfig;
        }

        public RfiAttachmentToHqAttachmentSdb(CompanyGroupConfiguration companyConfig,
            ISqlGeneratorExecutionContext executionContext,
            ITableProvider tableProvider,
            AccountDbContext conformedContext,
            ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyConfig = companyConfig;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();
            
            // DateTime.Today is evaluated when this method runs, so the value passed is that day's
            // date at midnight, not the time of each insert.
            DestinationField(b => b.AddDate, false).TransformsDirectlyTo(DateTime.Today);
            DestinationField(b => b.AddedBy, false).TransformsDirectlyTo("VELRILIN");
            DestinationField(b => b.IsEmail, false).TransformsDirectlyTo(false);
            DestinationField(b => b.DocAttchYN, false).TransformsDirectlyTo(true);
            DestinationField(b => b.CurrentState, false).TransformsDirectlyTo("A");
            DestinationField(b => b.TableName, false).TransformsDirectlyTo("PMRI");
            DestinationField(b => b.FormName, false).TransformsDirectlyTo("PMRFI");
            DestinationField(b => b.FileMovedFromUploadedFiles, false).TransformsDirectlyTo(true);
            DestinationField(b => b.Company, false).TransformsDirectlyTo(CompanyConfig.CompanyId);
        }

        public override void DefineObjectRelationship()
        {
            // The conformed FileUrl is stored unchanged as the local file path.
            DestinationField(b => b.LocalFilePath, false).From(SourceTable, a => a.FileUrl);
            DestinationField(b => b.Description, false).From(SourceTable, a => a.Description);
            DestinationField(b => b.OrigFileName, false).From(SourceTable, b => b.FileName);
            DestinationField(b => b.FileExtension, false).From(SourceTable, a => a.FileType);

            // Because both joins are inner, an attachment whose request for information has no
            // conformed row or no destination counterpart produces no HQAttachment.
            var fileRfiJoin = InnerJoin<RequestForInformation>().On(SourceTable,
                (requestForInformation, att) => requestForInformation.Id == att.RelatedRecordId);
            var sdbRfi = SdbTableFor<PmRequestForInfo>(fileRfiJoin, JoinType.Inner);
            // The related record is identified by the destination request's ServiceDbId and KeyId
            // rather than by the conformed request id.
            DestinationField(b => b.RelatedRecordServiceDbId, false).From(sdbRfi, i => i.ServiceDbId)
                .IsUsedInChangeCompare();
            DestinationField(b => b.RelatedTableKeyId, false).From(sdbRfi, i => i.KeyId)
                .IsUsedInChangeCompare();
            
            SourceWhere((a) => a.ConformedRecordTableName == AttachmentTableReference.RequestForInformation);
        }
    }
}
