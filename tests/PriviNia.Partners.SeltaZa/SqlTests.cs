/*
 * Checks, without a database server, the SQL and column mappings of the SeltaZa synchronizers and
 * the table-to-model pairs of the upload processor. Every test runs inside WithServiceDatabase.
 * That method adds a connection string to the process configuration, builds the entity models
 * offline and removes the string again afterwards. The generators and the processor then build
 * their statements from those models. The synchronizer tests match fragments of the generated
 * INSERT text, and the vendor tests read the column-to-value map that ColumnValues pulls out of a
 * mapping by reflection.
 */
using System;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Reflection;
using Autofac;
using PriviNia.Core;
using PriviNia.Partners.SeltaZa;
using PriviNia.Partners.SeltaZa.SqlGenerators;
using Xunit;

namespace PriviNia.Tests.SeltaZaPart
{
    public class SqlTests
    {
        /// <summary>
        /// The service database context takes its connection from the connector's
        /// PartialConnectionString; for the time of a test one is set in the process's
        /// configuration (tests run one at a time), and the models are built for SQL Server 2008
        /// without a server.
        /// </summary>
        private static void WithServiceDatabase(Action test)
        {
            var connectionStrings = ConfigurationManager.ConnectionStrings;
            // The connection string collection is read-only once loaded, so its private flag is
            // looked up under either field name and then cleared; if neither field exists,
            // readOnly is null and the SetValue call throws.
            var readOnly = typeof(ConfigurationElementCollection).GetField("bReadOnly", BindingFlags.Instance | BindingFlags.NonPublic)
                           ?? typeof(ConfigurationElement).GetField("readOnly", BindingFlags.Instance | BindingFlags.NonPublic);
            readOnly.SetValue(connectionStrings, false);
            // The Add only works after the flag is cleared. The address is port 1 on the local
            // host with an empty catalog.
            connectionStrings.Add(new ConnectionStringSettings("PartialConnectionString", "Data Source=127.0.0.1,1;Initial Catalog="));
            try
            {
                // Null initializers stop Entity Framework from running any database initialization
                // for these contexts when they are first used.
                Database.SetInitializer<PelrodorSdbContext>(null);
                Database.SetInitializer<AccountDbContext>(null);
                var sqlServer = new DbProviderInfo("System.Data.SqlClient", "2008");
                // Each context is created and disposed at once only so that its model gets built;
                // later instances of the same type, such as the AccountDbContext passed to
                // generators, use that model.
                new DbContextInfo(typeof(PelrodorSdbContext), sqlServer).CreateInstance().Dispose();
                new DbContextInfo(typeof(AccountDbContext), sqlServer).CreateInstance().Dispose();
                test();
            }
            finally
            {
                // Removing the entry in finally leaves the configuration without it even when the
                // test throws, so the next test starts from the same state.
                connectionStrings.Remove("PartialConnectionString");
            }
        }

        [Fact]
        public void Conformed_synchronizer_stages_distinct_equipment_types_of_the_organization_as_categories()
        {
            WithServiceDatabase(() =>
            {
                var insert = new EquipmentToSdbCategory(7).GenerateInsertSql();

                Assert.StartsWith("INSERT [DexterAndChaneySpectrumSdb].[dbo].[Categories]", insert);
                // DISTINCT turns repeated equipment types into one category row. The join compares
                // the trimmed type, so ' Crane ' matches an existing category named 'Crane'.
                Assert.Contains("DISTINCT", insert);
                Assert.Contains("LEFT JOIN [DexterAndChaneySpectrumSdb].[dbo].[Categories] [destination] ON LTRIM(RTRIM([source].[EquipmentType])) = [destination].[Name]", insert);
                // The organization 7 given to the constructor appears quoted as the last condition
                // of the statement.
                Assert.EndsWith("([source].[OrganizationId] = '7')", insert);
            });
        }

        [Fact]
        public void Conformed_synchronizer_adds_each_new_customer_address_to_the_organization()
        {
            WithServiceDatabase(() =>
            {
                var insert = new CustomerToAddress(7, new AccountDbContext()).GenerateInsertSql();

                // The address belongs to the organization of the customer, which is also part of
                // its key, and only this organization's customers are read.
                Assert.StartsWith("INSERT [ConformedDatabase].[dbo].[Addresses] ([Organization_Id], [Address1]", insert);
                Assert.Contains("FROM [DexterAndChaneySpectrumSdb].[dbo].[Customers] [source]", insert);
                // The join starts with the organization, and more key columns follow the AND.
                Assert.Contains("LEFT JOIN [ConformedDatabase].[dbo].[Addresses] [destination] ON [source].[OrganizationId] = [destination].[Organization_Id] AND", insert);
                Assert.Contains("([source].[OrganizationId] = '7')", insert);
            });
        }

        /// <summary>What a vendor mapping writes to each destination column (its relationships, built without a conformed database).</summary>
        private static System.Collections.Generic.Dictionary<string, string> ColumnValues(object mapping)
        {
            // DefineObjectRelationship is invoked before Relationships is read, so the list holds
            // what that call defined; the property is non-public and is reached by reflection.
            mapping.GetType().GetMethod("DefineObjectRelationship").Invoke(mapping, null);
            var relationships = (System.Collections.IEnumerable) mapping.GetType().GetProperty("Relationships", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mapping);
            // Each relationship becomes one entry from destination column name to the SQL
            // expression written there; two relationships to the same column would make
            // ToDictionary throw.
            return System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Cast<global::SqlGenerator.FieldRelationships.ColumnRelationship>(relationships), r => r.Transform.ColumnName, r => r.Transform.SqlValue);
        }

        [Fact]
        public void Service_synchronizer_writes_the_vendor_email_to_the_spectrum_vendor_email()
        {
            WithServiceDatabase(() =>
            {
                var columns = ColumnValues(new PriviNia.Partners.SeltaZa.SqlGenerators.Service.ConformedVendorsToSdbVendors(3, 7, new PriviNia.Core.ConfigModels.Synchronizer.SyncOptions(), new AccountDbContext()));

                // Toward the service database, the VendorEmail column gets an expression over the
                // source Email column, and no ContactPhone column is written.
                Assert.Contains("[Email]", columns["VendorEmail"]);
                Assert.False(columns.ContainsKey("ContactPhone"));
            });
        }

        [Fact]
        public void Conformed_synchronizer_writes_the_spectrum_vendor_email_to_the_vendor_email()
        {
            WithServiceDatabase(() =>
            {
                var columns = ColumnValues(new VendorToVendor(3, 7, new PriviNia.Core.ConfigModels.Synchronizer.SyncOptions(), new AccountDbContext()));

                // In the opposite direction, the conformed Email column is filled from the
                // Spectrum VendorEmail column.
                Assert.Contains("[VendorEmail]", columns["Email"]);
            });
        }
    
        [Fact]
        public void Upload_processor_stores_each_uploaded_spectrum_table_as_its_service_database_model()
        {
            WithServiceDatabase(() =>
            {
                // The local server answers every request with status 200 and an empty JSON array;
                // the job container is built around it, and both are disposed when the test ends.
                using (var cloud = new LocalServer(r => (200, "[]")))
                using (var container = SeltaZaJob.Build("SeltaZa Upload Processor", null, cloud))
                {
                    // IsType fails here unless the container maps this job name to
                    // SeltaZaUploadProcessor.
                    var processor = Assert.IsType<SeltaZaUploadProcessor>(container.Resolve<PriviNia.Core.Plugins.ServiceRunner.IServiceRunner>());

                    // An uploaded table name selects a pair: the remote-database type its rows are
                    // read as, and the service-database model they are stored as.
                    var employees = processor.GetSourceTargetTypePair("PR_EMPLOYEE_MASTER_1_MC");
                    Assert.Equal((typeof(PriviNia.Partners.SeltaZa.RemoteDatabase.PR_EMPLOYEE_MASTER_1_MC), typeof(PriviNia.Partners.SeltaZa.Models.Employee)), (employees.SourceType, employees.TargetType));
                    var deletions = processor.GetSourceTargetTypePair("DeletedItemRecord");
                    Assert.Equal(typeof(PriviNia.Partners.SeltaZa.Models.DeletedItemRecord), deletions.TargetType);
                }
            });
        }
    }
}
