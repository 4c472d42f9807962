/*
 * Builds service-database attachment rows from conformed attachments that belong to issues.
 * DefineObjectRelationshipForInsertsOnly writes fixed header values, plus the company taken from
 * the configuration object given to the constructor. DefineObjectRelationship copies the file
 * details and finds the issue's service-database record through Issue and PmProjectIssue joins. It
 * also limits the source to issue attachments.
 */
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.SqlGenerator;

using PriviNia.Partners.Selrotix.Models;
using PriviNia.Processors;
using Dapper;
using Dapper.Contrib.Extensions;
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
using GnetLogger;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;

using Employee = PriviNia.Partners.Selrotix.Models.Employee;
using Job = PriviNia.Partners.Selrotix.Models.Job;
using MimeTypes = System.Net.Mime.MediaTypeNames;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.AttachmentSyncs
{
    public class IssueAttachmentToHqAttachmentSdb : ViewpointConformedToSdbRelationship<PriviNia.Core.ConformedDbModels.Attachment, Models.HQAttachment>
    {
        /// <summary>
        /// Set by either constructor and read only by the insert-only Company rule. It must
        /// therefore be non-null before those rules are defined.
        /// </summary>
        private Models.CompanyGroupConfiguration CompanyConfig { get; }

        public IssueAttachmentToHqAttachmentSdb(int serviceId, int organizationId, CompanyGroupConfiguration companyConfig,
            PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyConfig = companyConfig;
        }

        /// <summary>
        /// This constructor takes the configuration first and passes the remaining arguments to the
        /// base constructor unchanged.
        /// </summary>
        public IssueAttachmentToHqAttachmentSdb(CompanyGroupConfiguration companyConfig, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider,
            AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyConfig = companyConfig;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base insert rules are registered before the fixed values below.
            base.DefineObjectRelationshipForInsertsOnly();

            // DateTime.Today is evaluated once, when these rules are defined. Every row inserted
            // from this definition therefore gets that same local date with a midnight time.
            DestinationField(b => b.AddDate).TransformsDirectlyTo(DateTime.Today);
            // These literals are written to every inserted row. Of them, only TableName and
            // FormName differ from the sheet attachment mapping.
            DestinationField(b => b.AddedBy).TransformsDirectlyTo("VELRILIN");
            DestinationField(b => b.IsEmail).TransformsDirectlyTo(false);
            DestinationField(b => b.DocAttchYN).TransformsDirectlyTo(true);
            DestinationField(b => b.CurrentState).TransformsDirectlyTo("A");
            DestinationField(b => b.TableName).TransformsDirectlyTo("PMIM");
            DestinationField(b => b.FormName).TransformsDirectlyTo("PMProjectIssues");
            DestinationField(b => b.FileMovedFromUploadedFiles).TransformsDirectlyTo(true);
            DestinationField(b => b.Company).TransformsDirectlyTo(CompanyConfig.CompanyId);
        }

        public override void DefineObjectRelationship()
        {
            // The file columns come straight from the conformed attachment and, unlike the
            // literals above, sit in the shared relationship method.
            DestinationField(b => b.LocalFilePath).From(SourceTable, a => a.FileUrl);
            DestinationField(b => b.Description).From(SourceTable, a => a.Description);
            DestinationField(b => b.OrigFileName).From(SourceTable, b => b.FileName);
            DestinationField(b => b.FileExtension).From(SourceTable, a => a.FileType);

            // The inner join keeps only attachments whose RelatedRecordId matches an Issue Id. The
            // left join to PmProjectIssue leaves both related-record fields null when the issue
            // has no service-database counterpart.
            var issues = InnerJoin<Issue>()
                .On(SourceTable, (issue, att) => issue.Id == att.RelatedRecordId);
            var revision = SdbTableFor<PmProjectIssue>(issues, JoinType.Left);
            // ServiceDbId and KeyId are the only mappings here flagged for change comparison. The
            // file columns above are not flagged.
            DestinationField(b => b.RelatedRecordServiceDbId).From(revision, i => i.ServiceDbId).IsUsedInChangeCompare();
            DestinationField(b => b.RelatedTableKeyId).From(revision, i => i.KeyId).IsUsedInChangeCompare();

            // Restricts the source to attachments tagged for issues. Sheet attachments are handled
            // by the sheet mapping, which filters on its own tag.
            SourceWhere(a => a.ConformedRecordTableName == AttachmentTableReference.Issue);
        }
    }
}
