/*
 * Runs an upload processor that, after the base upload run, post-processes the current
 * organization's records in a fixed order. It rebuilds numbered inclusion and exclusion text on
 * subcontracts from one of two source layouts. It links subcontracts and jobs to insurance
 * coverage records, copies uploaded attachment bytes into a per-organization folder, and marks
 * records deleted from unprocessed audit entries. Each post step after the inclusion text is gated
 * by a config flag and gets its own new ViewpointContext. Before each upsert batch,
 * BeforeUpsertAsync turns KeyId values on attributed properties into ServiceDbId foreign keys.
 * GetSourceTargetTypePair maps a source type name to a model type that serves as both source and
 * target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using EntityFramework.Metadata;
using EntityFramework.Metadata.Extensions;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.DeletionModels;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using PriviNia.Processors.ServiceRunners.Upload;
using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix
{
	[ServiceRunner(serviceName: "Selrotix Upload Processor", configSchemaType: typeof(UploadProcessorConfig))]
	public class ViewpointUploadProcessor : UploadProcessorServiceRunner<UploadProcessorConfig>
	{
		/// <summary>
		/// MEF fills the three parameters from exports matched by contract name, and the base class
		/// receives a new ViewpointContext of its own.
		/// </summary>
		[ImportingConstructor]
		public ViewpointUploadProcessor(
            [Import("serviceConfiguration")]    ServiceConfigurationBase    serviceConfiguration,
            [Import("apiCommunicator")]         IPriviNiaApiCommunicator     apiCommunicator,
            [Import("jobId")]                   Guid                        jobId) : 
            base(
                serviceConfiguration, 
                apiCommunicator,
                jobId,
                new ViewpointContext()) { }

        /// <summary>
        /// Runs one coverage query per subcontract, so the cost grows with the number of
        /// subcontracts that carry an InsuranceSetId.
        /// </summary>
        public async Task InsuranceKeysOnSubcontracts(ViewpointContext context)
        {
            // Change detection is switched on here so the plain property assignments in the loop
            // are found by SaveChangesAsync; the inclusion methods switch it off and mark entities
            // by hand instead.
            context.Configuration.AutoDetectChangesEnabled = true;

            List<Subcontract> subcontracts = await context
                .Set<Subcontract>()
                .Where(s => s.OrganizationId == OrganizationId && s.InsuranceSetId != null).ToListAsync();

            foreach (Subcontract subcontract in subcontracts)
            {
                VendorInsuranceCoverage coverage = await context.Set<VendorInsuranceCoverage>().FirstOrDefaultAsync(v =>
                    v.OrganizationId == OrganizationId &&
                    v.Name == subcontract.InsuranceSetId
                );
                // When no coverage has a matching Name, the key is set to null, which clears any
                // link stored by an earlier run.
                subcontract.VendorInsuranceCoverageSdbId = coverage?.ServiceDbId;
            }
            await context.SaveChangesAsync();
        }

        /// <summary>
        /// Works like InsuranceKeysOnSubcontracts, but matches a coverage set's Number against the
        /// job's InsuranceDivisionTemplateId.
        /// </summary>
        public async Task InsuranceKeysOnJobs(ViewpointContext context)
        {
            context.Configuration.AutoDetectChangesEnabled = true;

            List<Job> jobs = await context
                .Set<Job>()
                .Where(s => s.OrganizationId == OrganizationId && s.InsuranceDivisionTemplateId != null).ToListAsync();

            foreach (Job job in jobs)
            {
                VendorInsuranceCoverageSet set = await context.Set<VendorInsuranceCoverageSet>().FirstOrDefaultAsync(v =>
                    v.OrganizationId == OrganizationId &&
                    v.Number == job.InsuranceDivisionTemplateId);
                job.VendorInsuranceCoverageSetSdbId = set?.ServiceDbId;
            }
            await context.SaveChangesAsync();
        }

        /// <summary>
        /// The base processing runs first so the later steps see the rows it has just uploaded. If
        /// Config is null, every flag test below yields false, so only the standard inclusion and
        /// exclusion step runs.
        /// </summary>
        public override async Task RunAsync()
		{
            await RunProcessor();

            if(Config?.UseCustomSubContractInclusionsAndExclusions == true)
            {
                await ProcessCustomSubcontractorInclusionsExclusionsAsync(new ViewpointContext());
            }
            else
            {
                await ProcessSubcontractInclusionsExclusionsAsync(new ViewpointContext());
            }
            
            if (Config?.ProcessInsuranceForeignKeys == true)
            {
                // Both insurance steps share one context, and each saves its own changes.
                ViewpointContext context = new ViewpointContext();
                await InsuranceKeysOnSubcontracts(context);
                await InsuranceKeysOnJobs(context);
            }

            if (Config?.UploadingAttachmentsOfAnyType == true)
            {
                ViewpointContext context = new ViewpointContext();
                await MoveAttachmentsToWeb2(context);
            }
			

            if (Config?.ProcessDeletions == true)
            {
                ViewpointContext context = new ViewpointContext();

                await ProcessDeletions(context);
            }
        }

        /// <summary>
        /// Loads the unprocessed audit rows, replays each stored deletion through its record class,
        /// and flags the row as processed. All of these changes are saved in one call at the end.
        /// If any row throws, nothing is saved, so every row stays unprocessed for the next run.
        /// </summary>
        private async Task ProcessDeletions(ViewpointContext context)
        {
            // The rows are read synchronously and tracked by this context, so the flag set later
            // in the loop is detected on save.
            AuditHistory[] auditRecords = context.AuditRecords
                .Where(x => x.OrganizationId == OrganizationId && x.DeletionProcessed == false).ToArray();

            //Loop through our AuditHistory records
            foreach (AuditHistory record in auditRecords)
            {
                // Trailing spaces are trimmed before the lookup, so a stored name such as "Job   "
                // matches the key "Job". An unknown table name makes the indexer throw
                // KeyNotFoundException.
                IDeletionRecord template = AuditHistory.DeletionClassDictionary[record.TableName.TrimEnd(' ')];
                // The dictionary entry only supplies the runtime type, and DeletionJson is
                // deserialized into a new object of that type.
                IDeletionRecord deletionRecord = (IDeletionRecord) JsonConvert.DeserializeObject(record.DeletionJson, template.GetType());

                await deletionRecord.MarkSdbRecordsDeleted(context, OrganizationId);

                record.DeletionProcessed = true;
            }

            await context.SaveChangesAsync();
        }

        /// <summary>
        /// Picks attachments that have an uploaded file id but have not yet been moved. It
        /// downloads each file through the API, writes it under the organization's attachments
        /// folder, and then records the path and the moved flag. An attachment that fails a step is
        /// logged and skipped, and its flags stay unchanged, so the query selects it again on the
        /// next run.
        /// </summary>
        private async Task MoveAttachmentsToWeb2(ViewpointContext context)
        {
            context.Configuration.AutoDetectChangesEnabled = true;

            HQAttachment[] attachmentsToUpsert = await context.HqAttachments
                .Where(x =>
                    x.OrganizationId == OrganizationId &&
                    !x.Deleted &&
                    x.UploadedFileId.HasValue &&
                    x.LocalFilePath == null &&
                    x.FileMovedFromUploadedFiles == false).ToArrayAsync();
            
            if (attachmentsToUpsert.Any())
            {
                // This is the root of the working directory's drive, for example "C:\" when the
                // service runs from "C:\Service\bin".
                string drive = Path.GetPathRoot(Environment.CurrentDirectory);

                string vpDirectory = Path.Combine(
                    drive,
                    "Velrilin",
                    "SubscriberFiles",
                    OrganizationId.ToString(),
                    "Viewpoint",
                    "Attachments"
                );

                DirectoryInfo info = new DirectoryInfo(vpDirectory);
                // Directory.CreateDirectory also creates any missing parent folders in the path.
                if (!info.Exists)
                {
                    Directory.CreateDirectory(info.FullName);
                }

                // The root always ends in one separator, for example
                // "C:\Velrilin\...\Attachments\". That way a sibling folder such as "Attachments2"
                // cannot pass the prefix test below.
                string attachmentsRoot = Path.GetFullPath(vpDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

                foreach (HQAttachment attachment in attachmentsToUpsert)
                {
                    if (attachment.UploadedFileId != null)
                    {
                        byte[] file = await ApiCommunicator.GetUploadedFileBytesByIdAsync(attachment.UploadedFileId.Value);

                        // An empty byte array is treated as a failed download for this attachment
                        // only, and the loop moves on to the next one.
                        if (!file.Any())
                        {
                            Log.Error($"No File was returned from the Api Call for the HQAttachment SDBId of {attachment.ServiceDbId}");
                            continue;
                        }

                        // If OrigFileName is absolute, such as "D:\x.pdf", Path.Combine returns it
                        // unchanged; a name such as "..\x.pdf" resolves above the folder. The
                        // prefix test below rejects both cases.
                        string path = Path.Combine(vpDirectory, attachment.OrigFileName);

                        if (!Path.GetFullPath(path).StartsWith(attachmentsRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            Log.Error($"Attachment ServiceDbId {attachment.ServiceDbId} has a file name that does not resolve inside the attachments folder.");
                            continue;
                        }
                        
                        try
                        {
                            // WriteAllBytes replaces any existing file at the path. Two
                            // attachments with the same OrigFileName therefore end up with one
                            // file holding the bytes written last.
                            File.WriteAllBytes(path, file);
                        }
                        catch (Exception e)
                        {
                            Log.Error($"Attachment ServiceDbId {attachment.ServiceDbId} could not be written to Web 2.", e);
                            continue;
                        }

                        // The flag and the path are set only after a successful write.
                        attachment.FileMovedFromUploadedFiles = true;
                        attachment.LocalFilePath = path;
                    }
                }

                // One save covers the whole batch. If it fails, the files stay on disk while the
                // flags remain unsaved, so the next run writes the files again.
                await context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// Loads all inclusion and exclusion rows into memory, then rewrites the text on every
        /// subcontract of the organization. For example, sequence 2 "Labor" and sequence 1
        /// "Materials" become "1. Materials", a blank line, then "2. Labor". A subcontract with no
        /// matching rows gets empty strings. The rewrite happens only when at least one row of
        /// either kind exists.
        /// </summary>
        private async Task ProcessSubcontractInclusionsExclusionsAsync(ViewpointContext context)
        {
            // With detection off, each subcontract is explicitly marked Modified below, so EF
            // writes all of its mapped columns.
            context.Configuration.AutoDetectChangesEnabled = false;

            //Subcontract Inclusions
            var inclusions = await context.SubcontractInclusionExclusions
                    .Where(i => i.OrganizationId == OrganizationId && i.Type == InclusionExclusion.Inclusion)
                    .Include(i => i.Subcontract)
                    .Select(s => new
                    {
                        s.Detail,
                        s.SubcontractNumber,
                        s.Subcontract.CleanJobCode,
                        s.Company,
                        s.Sequence
                    })
                    .ToArrayAsync();

            // Comparing the enum values as int gives the same filter as the direct comparison used
            // for inclusions.
            var exclusions = await context.SubcontractInclusionExclusions
                    .Where(i => i.OrganizationId == OrganizationId && (int)i.Type == (int)InclusionExclusion.Exclusion)
                    .Include(i => i.Subcontract)
                    .Select(s => new
                    {
                        s.Detail,
                        s.SubcontractNumber,
                        s.Subcontract.CleanJobCode,
                        s.Company,
                        s.Sequence
                    })
                    .ToArrayAsync();
            
            if (inclusions.Any() || exclusions.Any())
            {
                // The query streams subcontracts from the database while the loop edits them, and
                // the changes are saved only once the loop finishes.
                IQueryable<Subcontract> subcontractsToUpsert = context
                    .Subcontracts
                    .Where(s => s.OrganizationId == OrganizationId);
                
                foreach (Subcontract subcontract in subcontractsToUpsert)
                {
                    // A row belongs to a subcontract when its number and company match and its
                    // related subcontract's CleanJobCode equals this subcontract's
                    // CleanProjectCode. The sequence is deferred and is evaluated inside
                    // string.Join.
                    IEnumerable<string> subInclusions = inclusions
                        .Where(si => si.SubcontractNumber == subcontract.SubcontractNumber &&
                                     si.Company == subcontract.Company &&
                                     si.CleanJobCode == subcontract.CleanProjectCode)
                        .OrderBy(si => si.Sequence)
                        .Select(i => $"{i.Sequence}. {i.Detail}");
                    
                    IEnumerable<string> subExclusions = exclusions
                        .Where(si => si.SubcontractNumber == subcontract.SubcontractNumber &&
                                     si.Company == subcontract.Company &&
                                     si.CleanJobCode == subcontract.CleanProjectCode)
                        .OrderBy(si => si.Sequence)
                        .Select(i => $"{i.Sequence}. {i.Detail}");

                    // Two newlines put a blank line between numbered entries.
                    string seperator = Environment.NewLine + Environment.NewLine;

                    subcontract.Inclusions = string.Join(seperator, subInclusions);
                    subcontract.Exclusions = string.Join(seperator, subExclusions);

                    context.Entry(subcontract).State = EntityState.Modified;
                }

                await context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// Same rebuild as the standard method, but it reads the separate inclusion and exclusion
        /// tables and matches on their SubcontractCode and ProjectCode.
        /// </summary>
        private async Task ProcessCustomSubcontractorInclusionsExclusionsAsync(ViewpointContext context)
        {
            context.Configuration.AutoDetectChangesEnabled = false;

            //Subcontract Inclusions
            var inclusions = await context.SubcontractInclusions
                    .Where(i => i.OrganizationId == OrganizationId)
                    .Select(s => new
                    {
                        s.Inclusion,
                        s.SubcontractCode,
                        s.ProjectCode,
                        s.Company,
                        s.Sequence
                    })
                    .ToArrayAsync();

            var exclusions = await context.SubcontractExclusions
                    .Where(i => i.OrganizationId == OrganizationId)
                    .Select(s => new
                    {
                        s.Exclusion,
                        s.SubcontractCode,
                        s.ProjectCode,
                        s.Company,
                        s.Sequence
                    })
                    .ToArrayAsync();

            if (inclusions.Any() || exclusions.Any())
            {
                IQueryable<Subcontract> subcontractsToUpsert = context
                        .Subcontracts
                        .Where(s => s.OrganizationId == OrganizationId);

                foreach (Subcontract subcontract in subcontractsToUpsert)
                {
                    IEnumerable<string> subInclusions = inclusions
                        .Where(si => si.SubcontractCode == subcontract.SubcontractNumber &&
                                     si.Company == subcontract.Company &&
                                     si.ProjectCode == subcontract.CleanProjectCode)
                        .OrderBy(si => si.Sequence)
                        .Select(i => $"{i.Sequence}. {i.Inclusion}");

                    IEnumerable<string> subExclusions = exclusions
                        .Where(si => si.SubcontractCode == subcontract.SubcontractNumber &&
                                     si.Company == subcontract.Company &&
                                     si.ProjectCode == subcontract.CleanProjectCode)
                        .OrderBy(si => si.Sequence)
                        .Select(i => $"{i.Sequence}. {i.Exclusion}");

                    string seperator = Environment.NewLine + Environment.NewLine;

                    subcontract.Inclusions = string.Join(seperator, subInclusions);
                    subcontract.Exclusions = string.Join(seperator, subExclusions);

                    context.Entry(subcontract).State = EntityState.Modified;
                }

                await context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// For each target property marked with ViewpointWeakForeignEntityAttribute, this finds the
        /// navigation property to the foreign type and, through EF metadata, that navigation's
        /// foreign key property. It loads the foreign table's KeyId to ServiceDbId map for this
        /// organization, then writes the matching ServiceDbId into each object's foreign key.
        /// </summary>
        protected override async Task BeforeUpsertAsync(Type sourceType, Type targetType, object[] objectsToUpsert)
        {
            PropertyInfo[] targetTypeProperties = targetType.GetProperties();

            PropertyInfo[] foreignKeyProperties = targetTypeProperties
                .Where(p => Attribute.IsDefined(p, typeof(ViewpointWeakForeignEntityAttribute)) && 
                            !String.IsNullOrEmpty(p.ToString()))
                .ToArray();

            if (!foreignKeyProperties.Any())
            {
                return;
            }

            // The EF metadata map of the target type is what turns a navigation property name into
            // the name of its foreign key property.
            IEntityMap targetTypeDb = ConnectorSdb.Db(targetType);

            foreach (PropertyInfo property in foreignKeyProperties)
            {
                ViewpointWeakForeignEntityAttribute weakForeignAttribute = property.GetCustomAttribute<ViewpointWeakForeignEntityAttribute>();
                Type foreignEntityType = weakForeignAttribute.ForeignEntityType;

                // Without a named navigation property, the target type must have exactly one
                // property of the foreign type. SingleOrDefault throws InvalidOperationException
                // when there are two or more.
                PropertyInfo targetTypeNavigationProperty = weakForeignAttribute.TargetNavigationProperty == null ? 
                    targetTypeProperties.SingleOrDefault(s => s.PropertyType == foreignEntityType) : 
                    targetTypeProperties.SingleOrDefault(s => s.PropertyType == foreignEntityType && s.Name == weakForeignAttribute.TargetNavigationProperty);

                if (targetTypeNavigationProperty == null)
                {
                    throw new NonCriticalUploadProcessorException(
                        $"No property of type {foreignEntityType} found on target type {targetType}. The foreign key of " +
                        $"the entity cannot be set, so this insert has been terminated."
                    );
                }
                
                string targetTypeSetForeignKeyPropertyName = targetTypeDb
                    .Prop(targetTypeNavigationProperty.Name)
                    .ForeignKeyPropertyName;

                // Single throws if the foreign key name from metadata has no matching CLR property
                // on the target type.
                PropertyInfo targetTypeSetForeignKeyProperty = targetTypeProperties.Single(p => p.Name == targetTypeSetForeignKeyPropertyName);

                string tableName = ConnectorSdb.Db(foreignEntityType).TableName;
                // The table name comes from EF metadata and is placed in the text, while the
                // organization id is passed as parameter @p0. KeyId is cast to int so it fits
                // KeyIdServiceDbIdPair.
                string query = $"SELECT CAST(KeyId as int) KeyId, ServiceDbId FROM { tableName } WHERE OrganizationId = @p0 AND KeyId IS NOT NULL";

                // ToDictionaryAsync throws if two rows in the organization share a KeyId. The map
                // is loaded once per attributed property and reused for every object.
                Dictionary<int, int> keyIdsToServiceDbIds = await ConnectorSdb.Database.SqlQuery<KeyIdServiceDbIdPair>(query, OrganizationId)
                        .ToDictionaryAsync(k => k.KeyId, k => k.ServiceDbId);

                foreach (object o in objectsToUpsert)
                {
                    // A null value in a nullable key property leaves the object's foreign key as
                    // it is.
                    if (property.GetValue(o) == null && property.PropertyType.IsNullable())
                    {
                        continue;
                    }

                    // The unboxing cast works for both int and int? properties once the value is
                    // known to be non-null.
                    int keyId = (int) property.GetValue(o);

                    // With no match, a warning is logged only for non-nullable properties. A key
                    // of 0 is then cleared to null, and in every unmatched case the foreign key is
                    // left unset.
                    if (!keyIdsToServiceDbIds.ContainsKey(keyId))
                    {
                        if (!property.PropertyType.IsNullable())
                        {
                            Log.Warn($"No entity of type {foreignEntityType} is stored in the database with KeyID equal to " +
                                     $"{keyId}. The foreign key property of the entity cannot be set, so this item will not be upserted");
                        }

                        if (keyId == 0)
                        {
                            property.SetValue(o, null);
                        }

                        continue;
                    }

                    // For example, KeyId 42 that maps to ServiceDbId 1007 stores 1007 in the
                    // foreign key property.
                    targetTypeSetForeignKeyProperty.SetValue(o, keyIdsToServiceDbIds[keyId]);
                }
            }
        }

        /// <summary>
        /// Looks the name up only in the assembly that holds Equipment, under the fixed Models
        /// namespace. It returns null when no type matches, and the caller decides what that means.
        /// </summary>
        public override SourceTargetTypePair GetSourceTargetTypePair(string sourceTypeName)
        {
            string typeFullName = $"PriviNia.Partners.Selrotix.Models.{sourceTypeName}";
            Log.Info($"Searching for type {typeFullName}");

            Type type = typeof(Equipment).Assembly
                .GetType(typeFullName);

            if (type == null)
            {
                return null;
            }

            return new SourceTargetTypePair(type, type);
        }

        /// <summary>
        /// Row shape for the raw SQL query, whose column names must match these property names.
        /// </summary>
        public class KeyIdServiceDbIdPair
        {
            public int KeyId { get; set; }
            public int ServiceDbId { get; set; }
        }
    }
}
