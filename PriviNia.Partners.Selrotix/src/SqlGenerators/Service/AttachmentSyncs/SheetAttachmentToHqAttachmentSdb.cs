/*
 * Builds service-database attachment rows from conformed attachments that belong to sheets,
 * linking each one to the drawing log revision record. DefineObjectRelationshipForInsertsOnly adds
 * fixed header values and the company from the configuration object kept by the constructor.
 * DefineObjectRelationship copies the file name, path, description and type. It also joins through
 * Sheet to PmDrawingLogRevision to fill the related record keys. The structure matches the issue
 * attachment mapping; only the join targets, the filter tag and the TableName and FormName
 * literals differ.
 */
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.Extensions;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Processors;
using Dapper;
using Dapper.Contrib.Extensions;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using MoreLinq;
using Newtonsoft.Json;
using SqlGenerator;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Web;
using Employee = PriviNia.Partners.Selrotix.Models.Employee;
using Job = PriviNia.Partners.Selrotix.Models.Job;
using MimeTypes = System.Net.Mime.MediaTypeNames;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.AttachmentSyncs
{
    public class SheetAttachmentToHqAttachmentSdb : ViewpointConformedToSdbRelationship<PriviNia.Core.ConformedDbModels.Attachment, Models.HQAttachment>
    {
        /// <summary>
        /// Assigned once in either constructor and read only when the insert-only Company rule is
        /// defined, so a null value would fail there.
        /// </summary>
        private Models.CompanyGroupConfiguration CompanyConfig { get; }

        /// <summary>
        /// This constructor forwards the ids, sync options and optional context to the base class
        /// and stores the company configuration.
        /// </summary>
        public SheetAttachmentToHqAttachmentSdb(int serviceId, int organizationId, CompanyGroupConfiguration companyConfig,
            PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyConfig = companyConfig;
        }

        /// <summary>
        /// Used when the framework supplies the execution context.
        /// </summary>
        public SheetAttachmentToHqAttachmentSdb(CompanyGroupConfiguration companyConfig, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider,
            AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyConfig = companyConfig;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base insert rules are registered first, and the fixed values below are added
            // after them.
            base.DefineObjectRelationshipForInsertsOnly();

            // DateTime.Today is read once, when this method runs, not per row. Every row inserted
            // from this definition shares that local date at midnight.
            DestinationField(b => b.AddDate).TransformsDirectlyTo(DateTime.Today);
            // These literals are written unchanged into every inserted row. TableName and FormName
            // are what set these rows apart from the issue attachment rows.
            DestinationField(b => b.AddedBy).TransformsDirectlyTo("VELRILIN");
            DestinationField(b => b.IsEmail).TransformsDirectlyTo(false);
            DestinationField(b => b.DocAttchYN).TransformsDirectlyTo(true);
            DestinationField(b => b.CurrentState).TransformsDirectlyTo("A");
            DestinationField(b => b.TableName).TransformsDirectlyTo("PMDR");
            DestinationField(b => b.FormName).TransformsDirectlyTo("PMDrawingLogsRev");
            DestinationField(b => b.FileMovedFromUploadedFiles).TransformsDirectlyTo(true);
            // The company comes from the stored configuration, not from the source row, so every
            // inserted attachment gets the configured CompanyId.
            DestinationField(b => b.Company).TransformsDirectlyTo(CompanyConfig.CompanyId);
        }

        public override void DefineObjectRelationship()
        {
            // These file columns are copied directly from the conformed attachment and are not
            // flagged for change comparison.
            DestinationField(b => b.LocalFilePath).From(SourceTable, a => a.FileUrl);
            DestinationField(b => b.Description).From(SourceTable, a => a.Description);
            DestinationField(b => b.OrigFileName).From(SourceTable, b => b.FileName);
            DestinationField(b => b.FileExtension).From(SourceTable, a => a.FileType);

            // The inner join drops attachments whose RelatedRecordId matches no Sheet Id. The
            // revision is left-joined, so a sheet with no service-database revision still yields a
            // row, with null related-record fields.
            var sheets = InnerJoin<Sheet>()
                .On(SourceTable, (sheet, att) => sheet.Id == att.RelatedRecordId);
            var revision = SdbTableFor<PmDrawingLogRevision>(sheets, JoinType.Left);
            // The revision's ServiceDbId and KeyId are the only fields here flagged for change
            // comparison.
            DestinationField(b => b.RelatedRecordServiceDbId).From(revision, i => i.ServiceDbId).IsUsedInChangeCompare();
            DestinationField(b => b.RelatedTableKeyId).From(revision, i => i.KeyId).IsUsedInChangeCompare();

            // Limits the source to attachments tagged as sheet attachments. Without this filter,
            // attachments of other record types whose RelatedRecordId happened to equal a Sheet Id
            // would also pass the join.
            SourceWhere(a => a.ConformedRecordTableName == AttachmentTableReference.Sheet);
        }
    }
}
