/*
 * Runs the base upload, then applies this organization's pending deleted-item records to the
 * service database. For each unprocessed record, it resolves the mapped target type from the
 * record's type name and builds a predicate from its unique identifier. It then loads the single
 * matching entity, flags it Deleted, marks the record Processed and saves both. A record whose
 * entity cannot be resolved is logged and left unprocessed, so a later run picks it up again.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.SeltaZa.ConfigModels;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Processors.ServiceRunners.Upload;

namespace PriviNia.Partners.SeltaZa
{
    [ServiceRunner("SeltaZa Upload Processor", typeof(SeltaZaUploadProcessorConfig))]
    public class SeltaZaUploadProcessor :
        UploadProcessorServiceRunner<SeltaZaUploadProcessorConfig>
    {
        [ImportingConstructor]
        public SeltaZaUploadProcessor(
            [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator,
            [Import("jobId")] Guid jobId)
            : base(serviceConfiguration, apiCommunicator, ModelMapper.GetMapper(), jobId, new PelrodorSdbContext()) { }

        public override async Task RunAsync()
        {
            await RunProcessor();

            // Deletions are applied only after the upload run has finished.
            await ProcessDeletedRecordsAsync();
        }

        private async Task ProcessDeletedRecordsAsync()
        {
            // A separate context is used, so the entity and record updates are persisted by
            // setting entry states explicitly rather than through change detection.
            var nonTrackedContext = new PelrodorSdbContext();

            //turn off AutoDetectChanges because only working with individual entities, no relations
            nonTrackedContext.Configuration.AutoDetectChangesEnabled = false;

            var deletedRecords = await nonTrackedContext.DeletedItemRecords.Where(d =>
                d.OrganizationId == OrganizationId && !d.Processed).ToArrayAsync();

            if (deletedRecords.Any())
            {
                Log.Info($"{deletedRecords.Length} deleted records detected. Marking them as deleted in the Spectrum SDB.");

                foreach (var record in deletedRecords)
                {
                    SdbBase recordToBeDeleted;

                    try
                    {
                        // Any failure, such as an unknown type name, a malformed identifier, or
                        // zero or several matching rows, lands here. The reflective call wraps
                        // exceptions from Single in a TargetInvocationException.
                        recordToBeDeleted = GetRecordToBeDeletedAsync(record.TypeName, record.UniqueIdentifier, nonTrackedContext);
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"An error occurred when processing deleted item record {record.ServiceDbId} for object {record.TypeName} with unique identifier {record.UniqueIdentifier}.",
                            ex);
                        continue;
                    }

                    recordToBeDeleted.Deleted = true;
                    // With change detection off, setting the state to Modified is what makes
                    // SaveChangesAsync write the Deleted flag.
                    nonTrackedContext.Entry(recordToBeDeleted).State = EntityState.Modified;

                    record.Processed = true;
                    nonTrackedContext.Entry(record).State = EntityState.Modified;
                    
                    // Saving after each record keeps the records that succeeded committed, even if
                    // a later one fails to resolve.
                    await nonTrackedContext.SaveChangesAsync();
                }
            }
        }

        private SdbBase GetRecordToBeDeletedAsync(string sourceTypeName, string uniqueIdentifier, PelrodorSdbContext context)
        {
           
            var sourceTargetTypePair = GetSourceTargetTypePair(sourceTypeName);

            var sourceType = sourceTargetTypePair.SourceType;
            var targetType = sourceTargetTypePair.TargetType;

            var queryExpression = DeconstructUniqueIdentifierAndCreateQuery(sourceType, targetType, uniqueIdentifier);

            // Selects the Queryable.Single(source, predicate) overload and closes it over the
            // target type, which is only known at run time.
            var concreteSingleMethod = typeof(Queryable).GetMethods()
                .Single(s => s.Name == "Single" && s.GetParameters().Length == 2)
                .MakeGenericMethod(targetType);

            var dbSet = context.GenericTypedSet(targetType);
 
            // Invoked with a null instance because Queryable.Single is static.
            return (SdbBase)concreteSingleMethod.Invoke(null, new object[] { dbSet, queryExpression });
        }

        internal LambdaExpression DeconstructUniqueIdentifierAndCreateQuery(Type sourceType, Type targetType, string uniqueIdentifier)
        {
            // The identifier has the form "A=1///B=x", which becomes {A:"1", B:"x"}. A part
            // without '=' or a repeated key throws here.
            var identifierFields = uniqueIdentifier.Split(new[] { "///" }, StringSplitOptions.None)
                .Select(p => p.Split('='))
                .ToDictionary(p => p[0], p => p[1]);

            var tuple = Expression.Parameter(targetType);

            //orgnanizationid
            MemberExpression organizationIdProp = Expression.Property(tuple, "OrganizationId");
            // The predicate always starts by restricting matches to the current organization.
            var andExpression = Expression.MakeBinary(ExpressionType.Equal, organizationIdProp, Expression.Constant(OrganizationId));

            foreach (var pair in identifierFields)
            {

                // Source field names are translated to destination property names through the
                // AutoMapper map. Exactly one type map for the source type, and exactly one
                // property map with that source member name, must exist.
                var typeMap = Mapper.ConfigurationProvider.GetAllTypeMaps().Single(s => s.SourceType == sourceType);
                var propMap = typeMap.PropertyMaps.Single(s => s.SourceMember?.Name == pair.Key);

                MemberExpression prop = Expression.Property(tuple, propMap.DestinationMember.Name);

                // An empty value becomes a null constant. Otherwise the text is converted to the
                // property's underlying type, so "7" for an int? property becomes 7.
                var constantExpressionValue = string.IsNullOrEmpty(pair.Value) ? null : Convert.ChangeType(pair.Value, Nullable.GetUnderlyingType(prop.Type) ?? prop.Type);

                // Typing the constant as prop.Type keeps both sides identical for nullable
                // properties, which Expression.Equal requires.
                var eq = Expression.MakeBinary(ExpressionType.Equal, prop, Expression.Constant(constantExpressionValue, prop.Type));

                // For "A=1///B=x" the result is (OrganizationId == org) && (A == 1) && (B == "x").
                andExpression = Expression.MakeBinary(ExpressionType.AndAlso, andExpression, eq);

            }

            return Expression.Lambda(andExpression, tuple);
        }

        public override SourceTargetTypePair GetSourceTargetTypePair(string sourceTypeName)
        {
            // DeletedItemRecord has no type map, so it maps to itself.
            if (sourceTypeName == "DeletedItemRecord")
            {
                return new SourceTargetTypePair(typeof(DeletedItemRecord), typeof(DeletedItemRecord));
            }

            // Matches on the simple type name, so exactly one mapped source type may have that
            // name.
            var typeMap = Mapper.ConfigurationProvider.GetAllTypeMaps().Single(x => x.SourceType.Name == sourceTypeName);

            return new SourceTargetTypePair(typeMap.SourceType, typeMap.DestinationType);
        }

    }
}
