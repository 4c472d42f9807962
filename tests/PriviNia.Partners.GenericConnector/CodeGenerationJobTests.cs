/*
 * Runs the uploader against a SQLite source and a local HTTP cloud, then feeds the schema fields
 * it registered into the data processor's assembly generation. It checks the generated entity
 * class, the DbSet on the generated context and the CREATE TABLE statement rebuilt from that
 * class. The second test builds model classes and SQL-generator classes for one mapping, compiles
 * them together, and finds the relationship type by the mapping's hash code. The types are
 * compiled at run time, so every assertion goes through reflection on names, attributes and base
 * types.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Connector;
using Connector.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.GenericConnector;
using PriviNia.Partners.GenericConnector.CodeGen;
using PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators;
using PriviNia.Partners.GenericConnector.ConfigModels;
using PriviNia.Partners.GenericConnector.FileParsers;
using Xunit;

namespace PriviNia.Tests.GenericConnectorPart
{
    /// <summary>
    /// The Upload Processor and the Service Synchronizer work on SQL Server (the Generic SDB and the
    /// conformed database); these follow their own logic up to that connection.
    /// </summary>
    public class CodeGenerationJobTests
    {
        [Fact]
        public async Task Upload_processor_makes_an_uploaded_object_an_entity_of_its_sdb_context_with_its_table()
        {
            // One row is enough: the test needs the schema fields the uploader derives from the
            // query, plus one record to read back from the uploaded zip.
            var db = JobTests.SourceDatabase("create table Parts(Id integer not null, Name text, Qty integer); insert into Parts values (1, 'Bolt', 5);");
            using (var cloud = JobTests.UploadCloud())
            {
                await ConnectorHost.RunAsync(typeof(GenericConnectorUploaderCloud), JobTests.UploadConfig(db), cloud);
                // The registration body holds ObjectSchemaFieldsJson as a string of JSON, so it is
                // parsed twice: first the body, then that inner string into fields.
                var cache = JObject.Parse(cloud.Where("POST", "/service/api/Organization/7/Partners/GenericProcessor/SetUploadedFile").Single().Text);
                var fields = JsonConvert.DeserializeObject<DataSchemaField[]>((string) cache["ObjectSchemaFieldsJson"]);

                // A trailing "?" marks a unique identifier that may be null. Id gets CanBeNull
                // false, Name gets true, and Qty is not listed, so it gets no attribute at all.
                var config = new GenericConnectorProcessorConfig
                {
                    VelrilinAssemblyGeneratorConfiguration = new VelrilinAssemblyGeneratorConfiguration
                    {
                        ModelConfigurations = new[] { new ModelConfiguration { ObjectName = "Parts", UniqueIdentifierFields = new[] { "Id", "Name?" } } }
                    }
                };
                // The container is built but the runner is not run; the processor is resolved from
                // it and GenerateAssembly is called directly.
                using (var container = await ConnectorHost.BuildAsync(typeof(GenericConnectorDataProcessor), config, cloud))
                {
                    var tableName = new SchemaAndOrganizationTableNameProvider("Acme Co").GetTableName("Parts");
                    var types = container.Resolve<GenericConnectorDataProcessor>()
                        .GenerateAssembly(new IDataSchema[] { new DataSchema("Parts", fields, tableName) }).GetTypes();

                    var parts = types.Single(t => t.Name == "Parts");
                    // The namespace carries the organization name with its space removed, while
                    // the table attribute below keeps the space between the double underscores.
                    Assert.Equal("PriviNia.Organizations.AcmeCo", parts.Namespace);
                    Assert.Equal("Organization__Acme Co__Parts", parts.GetCustomAttribute<TableAttribute>().Name);
                    Assert.False(parts.GetProperty("Id").GetCustomAttribute<UniqueIdentifierAttribute>().CanBeNull);
                    Assert.True(parts.GetProperty("Name").GetCustomAttribute<UniqueIdentifierAttribute>().CanBeNull);
                    Assert.Null(parts.GetProperty("Qty").GetCustomAttribute<UniqueIdentifierAttribute>());

                    // The context is found by its base type rather than its name, and it must
                    // expose one DbSet property per schema, named after the object.
                    var context = types.Single(t => typeof(SdbContextBase).IsAssignableFrom(t));
                    Assert.Equal(typeof(DbSet<>).MakeGenericType(parts), context.GetProperty("Parts").PropertyType);

                    // The statement is derived from the compiled type's metadata rather than from
                    // the schema fields, so the attributes on the generated class must round-trip.
                    // OrganizationId appears even though the upload had no such field.
                    var create = new TableSqlGenerator(new TypeTableMetadataProvider(new SchemaAndOrganizationTableNameProvider("Acme Co")).GetTableMetadata(parts)).GetTableCreateStatement();
                    Assert.StartsWith("CREATE TABLE [Organization__Acme Co__Parts]", create);
                    Assert.Contains("[Id] bigint NOT NULL", create);
                    Assert.Contains("[Name] nvarchar(max) NULL", create);
                    Assert.Contains("[OrganizationId] int NOT NULL", create);
                }

                // The records come back from the zip as the uploader wrote them.
                var zip = cloud.Where("POST", "/service/api/Upload").Single();
                // The parser is called with null options and overrides here.
                var parsed = await new JsonZipFileParser(new MemoryStream(JobTests.UploadedZip(zip))).ParseAsync(null, null);
                Assert.Equal("Bolt", (string) ((dynamic) Assert.Single(parsed.Objects)).Name);
            }
        }

        [Fact]
        public void Service_synchronizer_compiles_one_relationship_per_mapping_found_by_its_hash_code()
        {
            const string ns = "PriviNia.Partners.Acme_Co";
            var schema = new DataSchema("Parts", new IDataSchemaField[] { new DataSchemaField("Code", typeof(string), false) }, "Organization__Acme Co__Parts");
            // Model classes and SQL-generator classes are compiled in one assembly because the
            // relationship's generic arguments refer to the generated Parts type.
            var models = new VelrilinModelClassGenerator(ns, new VelrilinAssemblyGeneratorConfiguration(), new IDataSchema[] { schema }).GetClasses().ToArray();
            var mapping = new MappingConfiguration
            {
                SdbTypeName = "Parts", ConformedTypeName = typeof(CostCode).FullName, Direction = Direction.ConformedToServiceDatabase,
                MappingFieldConfigurations = new[] { new MappingFieldConfiguration { TargetColumnName = "Code", SourceExpression = "c => c.Id.ToString()", FieldIsUsedInChangeCompare = true } },
                SyncOptions = new SyncOptions { Sync = true }
            };
            var sqlClasses = new SqlGeneratorClassGenerator(ns, new[] { mapping }, models).GetClasses();

            var types = new SqlGeneratorAssemblyGenerator().GenerateAssembly(models.Concat(sqlClasses)).GetTypes();

            // The relationship name ends with the mapping's hash code cast to uint, so a negative
            // hash adds no minus sign; for example, -1 becomes 4294967295. The test recomputes it
            // from the same mapping instance.
            var relationship = types.Single(t => t.Name.EndsWith(unchecked((uint) mapping.GetHashCode()).ToString()));
            // The prefix joins the conformed type's short name and the SDB type name: CostCode and
            // Parts give ConformedCostCodeToSdbParts_.
            Assert.StartsWith("ConformedCostCodeToSdbParts_", relationship.Name);
            Assert.Equal(typeof(ConformedToSdbRelationship<,>), relationship.BaseType.GetGenericTypeDefinition());
            Assert.Equal(new[] { typeof(CostCode), types.Single(t => t.Name == "Parts") }, relationship.BaseType.GetGenericArguments());
            Assert.NotNull(relationship.GetConstructor(new[] { typeof(int), typeof(int), typeof(SyncOptions) }));
        }
    }
}
