/*
 * Drives Sage 300 CRE connector jobs through the Sage300CreJob helpers, mostly against a
 * Timberline test database and a LocalCloud that answers by request path. The tests check that
 * every job named in the part resolves from the containers the connector builds. They also check
 * that the stream uploader sends only switched-on record types and still fails the run for a
 * failed read, that the downloader writes queued commitments back, and that jobs needing the
 * service database stop at its connection string. The last tests cover model type lookup and one
 * conformed vendor mapping built without a server.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.Core;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Commands;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Sage300Cre;
using PriviNia.Partners.Sage300Cre.Commands;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using Xunit;
using OdbcModels = PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline;

namespace PriviNia.Tests.Sage300CrePart
{
    public class Sage300CreJobTests
    {
        /// <summary>
        /// The upload processor is treated separately because it cannot be resolved without SQL
        /// Server settings.
        /// </summary>
        private const string Upload = "Sage300Cre Upload Processor 2";

        /// <summary>
        /// The full set of job names the part is expected to declare, the upload processor
        /// included.
        /// </summary>
        private static readonly string[] Jobs =
        {
            "Sage300Cre Conformed Synchronizer", "Sage300Cre DataDirect", "Sage300Cre Downloader", "Sage300Cre Downloader - Connector Service",
            "Sage300Cre Service Synchronizer", Upload, "Sage300CreStreamUploader - Connector App"
        };

        [Fact]
        public void Every_job_and_the_command_resolve_from_the_containers_the_connector_builds()
        {
            // Gathers the ServiceName of each type in the part that carries
            // ServiceRunnerAttribute. Both lists are sorted before comparing, so declaration order
            // does not matter, but a missing or extra name fails the test.
            var names = Sage300CreJob.Part.GetTypes().Select(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName).Where(n => n != null);
            Assert.Equal(Jobs.OrderBy(n => n), names.OrderBy(n => n));

            // For each other job, the container must produce an IServiceRunner of exactly that
            // job's runner type.
            foreach (var name in Jobs.Where(n => n != Upload))
                using (var container = Sage300CreJob.Build(name, null, null))
                    Assert.IsType(Sage300CreJob.RunnerType(name), container.Resolve<IServiceRunner>());

            // The upload processor opens its service database as it is built: without SQL Server
            // settings it stops at the connection string.
            using (var container = Sage300CreJob.Build(Upload, null, null))
                Assert.Contains("partial connection string", Assert.Throws<DependencyResolutionException>(() => container.Resolve<IServiceRunner>()).ToString());

            // The Connector Service registers commands as "<system>/<command>" and gives them the system's config type.
            var system = Sage300CreJob.Part.GetCustomAttribute<VelrilinSystemAttribute>();
            Assert.Equal("Sage300Cre/Create Ap Invoices", system.Name + "/" + typeof(CreateApInvoices).GetCustomAttribute<SystemCommandAttribute>().Name);
            // The request and the system config go in as anonymous objects, and the resolved
            // command sees them as its typed Request and SystemConfig.
            using (var container = Sage300CreJob.BuildCommand(typeof(CreateApInvoices), new { ID = "B1" }, new { Sage300XmlApiConfig = new { User = "sage" } }))
            {
                var command = container.Resolve<CreateApInvoices>();
                Assert.Equal(("B1", "sage"), (command.Context.Request.ID, command.Context.SystemConfig.Sage300XmlApiConfig.User));
            }
        }

        [Fact]
        public async Task Stream_uploader_uploads_each_switched_on_record_type_read_from_timberline()
        {
            using (var timberline = new Timberline())
            using (var cloud = new LocalCloud { Handler = r => r.Path.Contains("/api/Upload") ? "[{\"Id\":41}]" : "" })
            {
                // The department table has a time column, and the vendor table has one active
                // vendor and one inactive vendor.
                timberline.Exec("CREATE TABLE PRS_SYSTEM__DEPARTMENT (Department VARCHAR(20), Department_Name VARCHAR(50), Time_Stamp TIME)",
                    "INSERT INTO PRS_SYSTEM__DEPARTMENT VALUES ('10', 'Field', '13:45:10')",
                    "CREATE TABLE APM_MASTER__VENDOR (Vendor VARCHAR(10), Name VARCHAR(30), Inactive INTEGER)",
                    "INSERT INTO APM_MASTER__VENDOR VALUES ('V1', 'Steel Co', 0), ('V2', 'Gone Co', 1)");
                // Departments are switched on, employees off, and vendors on with active ones
                // only.
                var config = new
                {
                    TimberlineConfigOptions = new { TimberlineConnectionString = timberline.ConnectionString, TimberlinePathString = timberline.Db },
                    Sage300CreStreamUploadDebugOptions = new { VerboseLogging = false },
                    PayrollOptions = new { UploadAllPrsSystemDepartment = new { Upload = true }, UploadAllPrmMasterEmployeeTm = new { Upload = false } },
                    AccountsPayableOptions = new { UploadAllApmMasterVendorTm = new { Upload = true, UploadActiveonly = true } },
                };

                await Sage300CreJob.RunAsync("Sage300CreStreamUploader - Connector App", config, cloud);

                // One upload per switched-on type: departments, then vendors. Employees are off,
                // so they are not uploaded.
                var uploads = cloud.Where("POST", "/service/api/Upload?SID=").Select(r => r.UploadedItems()).ToArray();
                Assert.Equal(2, uploads.Length);
                // Id is filled from the Department value, and the time column comes back as the
                // text "13:45:10".
                Assert.Equal(("10", "10", "Field", "13:45:10"), ((string)uploads[0][0]["Id"], (string)uploads[0][0]["Department"], (string)uploads[0][0]["Department_Name"], (string)uploads[0][0]["Time_Stamp"]));
                // V2 has Inactive = 1, so UploadActiveonly leaves it out.
                Assert.Equal(new[] { "V1" }, uploads[1].Select(v => (string)v["Id"]));
                var recorded = cloud.Where("POST", "/service/api/Organization/7/Partners/Sage300Cre/SetUploadedFile").Select(r => JObject.Parse(r.Text)).ToArray();
                // UploadFileId is the Id from the cloud's upload reply, [{"Id":41}], and Count is
                // the number of rows sent for that type.
                Assert.Equal(new[] { ("PrsSystemDepartment", 41, 1), ("ApmMasterVendorTm", 41, 1) },
                    recorded.Select(p => ((string)p["ObjectName"], (int)p["UploadFileId"], (int)p["Count"])));
            }
        }

        [Fact]
        public async Task Stream_uploader_fails_the_run_for_a_failed_read_after_uploading_the_other_types()
        {
            using (var timberline = new Timberline())
            using (var cloud = new LocalCloud { Handler = r => r.Path.Contains("/api/Upload") ? "[{\"Id\":5}]" : "" })
            {
                // Only the department table exists, so reading employees fails while departments
                // can still be uploaded.
                timberline.Exec("CREATE TABLE PRS_SYSTEM__DEPARTMENT (Department VARCHAR(20))", "INSERT INTO PRS_SYSTEM__DEPARTMENT VALUES ('10')");
                var config = new
                {
                    TimberlineConfigOptions = new { TimberlineConnectionString = timberline.ConnectionString, TimberlinePathString = timberline.Db },
                    Sage300CreStreamUploadDebugOptions = new { VerboseLogging = false },
                    PayrollOptions = new { UploadAllPrmMasterEmployeeTm = new { Upload = true }, UploadAllPrsSystemDepartment = new { Upload = true } },
                };

                // The run ends in UploadException only after the other switched-on types have been
                // handled.
                var e = await Assert.ThrowsAsync<Sage300CreObjectProcessor.UploadException>(() => Sage300CreJob.RunAsync("Sage300CreStreamUploader - Connector App", config, cloud));

                Assert.StartsWith("1 record type(s) could not be uploaded: Failed to read PrmMasterEmployeeTm", e.Message);
                // The department upload was still recorded, even though the run failed.
                Assert.Equal("PrsSystemDepartment", (string)JObject.Parse(cloud.Where("POST", "/SetUploadedFile").Single().Text)["ObjectName"]);
            }
        }

        [Fact]
        public async Task Downloader_connector_writes_the_commitments_queued_in_the_cloud_to_timberline()
        {
            using (var timberline = new Timberline())
            using (var cloud = new LocalCloud
            {
                Handler = r => r.Path.EndsWith("/Partners/Sage300Cre/GetJcmMasterCommitmentTms")
                    ? "[{\"ServiceDbId\":3,\"Id\":\"C1\",\"Description\":\"Steel framing\",\"Retainage_Percent\":10.0,\"Time_Stamp\":\"10:30:00\",\"Download\":true}]" : ""
            })
            {
                // The downloader connects through a data source name, so the test database is
                // registered as one first.
                timberline.RegisterDsn();
                timberline.CreateTableFor<OdbcModels.JcmMasterCommitmentTm>("JCM_MASTER__COMMITMENT");
                // C1 matches the commitment queued in the cloud; C2 has no match and must stay as
                // it is.
                timberline.Exec("INSERT INTO JCM_MASTER__COMMITMENT (Commitment, Description, Retainage_Percent) VALUES ('C1', 'old', 5), ('C2', 'other', 5)");
                var config = new
                {
                    DataSourceName = timberline.Dsn, Dbq = timberline.Db, Sage300CreUserConfig = new { Username = "admin", Password = "pw" },
                    CommitmentOptions = new { Update = true }
                };

                await Sage300CreJob.RunAsync("Sage300Cre Downloader - Connector Service", config, cloud);

                // The queued commitments are fetched once per run.
                Assert.Single(cloud.Where("GET", "/service/api/Organization/7/Partners/Sage300Cre/GetJcmMasterCommitmentTms"));
                var rows = timberline.Rows("SELECT Commitment, Description, Retainage_Percent FROM JCM_MASTER__COMMITMENT ORDER BY Commitment");
                // C1 takes the cloud's description and retainage of 10; C2 keeps its old values.
                Assert.Equal(new object[] { "C1", "Steel framing", 10.0 }, rows[0]);
                Assert.Equal(new object[] { "C2", "other", 5.0 }, rows[1]);
            }
        }

        [Fact]
        public async Task Jobs_on_the_service_database_stop_where_they_open_it_and_run_nothing_when_no_step_is_on()
        {
            // No SQL Server here: a step that is switched on stops at the service database's connection string.
            var steps = new (string Job, object Config)[]
            {
                ("Sage300Cre Conformed Synchronizer", new { PrmEmployeesToEmployeesSyncOptions = new { Sync = true } }),
                ("Sage300Cre Service Synchronizer", new { }),
                ("Sage300Cre Downloader", new { GenerateJobCostCsv = true, CsvDownloadOptions = new { SendEmail = false } }),
            };
            // Each of these jobs has a step switched on, so each throws InvalidOperationException
            // with a message about the partial connection string.
            foreach (var (job, config) in steps)
                Assert.Contains("partial connection string", (await Assert.ThrowsAsync<InvalidOperationException>(() => Sage300CreJob.RunAsync(job, config))).Message);

            // With every step switched off, the same jobs finish without opening the service
            // database. DataDirect also runs with no config at all.
            await Sage300CreJob.RunAsync("Sage300Cre Conformed Synchronizer", new { PrmEmployeesToEmployeesSyncOptions = new { Sync = false } });
            await Sage300CreJob.RunAsync("Sage300Cre Downloader", new { GenerateJobCostCsv = false });
            await Sage300CreJob.RunAsync("Sage300Cre DataDirect", null);
        }

        [Fact]
        public void Upload_processor_stores_an_uploaded_model_as_the_part_type_of_that_name()
        {
            // A known model name gives the same part type as both source and target.
            var pair = Sage300CreUploadProcessor.GetSourceTargetTypePairStatic("PrsSystemDepartment", new GnetLogger.Logger(GetType()));
            Assert.Equal((typeof(Partners.Sage300Cre.Models.Timberline.PrsSystemDepartment), typeof(Partners.Sage300Cre.Models.Timberline.PrsSystemDepartment)), (pair.SourceType, pair.TargetType));

            // An unknown name fails with a plain Exception whose message starts with the name
            // followed by a bracketed list.
            var e = Assert.Throws<Exception>(() => Sage300CreUploadProcessor.GetSourceTargetTypePairStatic("Gadget", new GnetLogger.Logger(GetType())));
            Assert.StartsWith("Type named: Gadget not found in [", e.Message);
        }

        [Fact]
        public void Conformed_synchronizer_writes_the_vendor_recipient_id_to_the_tax_id()
        {
            // The contexts take their connection from PartialConnectionString; one is set for the
            // test, and the models are built for SQL Server 2008 without a server.
            var connectionStrings = System.Configuration.ConfigurationManager.ConnectionStrings;
            (typeof(System.Configuration.ConfigurationElementCollection).GetField("bReadOnly", BindingFlags.Instance | BindingFlags.NonPublic)
             ?? typeof(System.Configuration.ConfigurationElement).GetField("readOnly", BindingFlags.Instance | BindingFlags.NonPublic)).SetValue(connectionStrings, false);
            // The collection's read-only flag was cleared just above through whichever of the two
            // private fields exists, so this Add works. The entry is removed in the finally block.
            connectionStrings.Add(new System.Configuration.ConnectionStringSettings("PartialConnectionString", "Data Source=127.0.0.1,1;Initial Catalog="));
            try
            {
                // Null initializers stop Entity Framework from creating or migrating a database
                // when the contexts are first used.
                System.Data.Entity.Database.SetInitializer<Sage300CreContext>(null);
                System.Data.Entity.Database.SetInitializer<Core.AccountDbContext>(null);
                var sqlServer = new System.Data.Entity.Infrastructure.DbProviderInfo("System.Data.SqlClient", "2008");
                // Creating and disposing each context with the SQL Server 2008 provider info
                // builds its model before the mapping below is defined.
                new System.Data.Entity.Infrastructure.DbContextInfo(typeof(Sage300CreContext), sqlServer).CreateInstance().Dispose();
                new System.Data.Entity.Infrastructure.DbContextInfo(typeof(Core.AccountDbContext), sqlServer).CreateInstance().Dispose();

                var mapping = new Partners.Sage300Cre.SqlGenerators.ToConformed.Sage300CreVendorToConformedVendors(3, 7, new Core.ConfigModels.Synchronizer.SyncOptions());
                mapping.DefineObjectRelationship();
                // DefineObjectRelationship fills the non-public Relationships property, which is
                // then read through reflection.
                var relationships = (System.Collections.IEnumerable)mapping.GetType().GetProperty("Relationships", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mapping);
                // Exactly one column relationship must target TaxId; Single fails if there are
                // none or several.
                var taxId = relationships.Cast<global::SqlGenerator.FieldRelationships.ColumnRelationship>().Single(r => r.Transform.ColumnName == "TaxId");

                Assert.Contains("[Recipient_ID]", taxId.Transform.SqlValue);
            }
            finally
            {
                // Removing the entry keeps the added connection string from reaching other tests
                // in the same process.
                connectionStrings.Remove("PartialConnectionString");
            }
        }
    }
}
