/*
 * Tests that build each Selrotix job or command into an Autofac container with SelrotixJob.Build
 * or BuildCommand, from a job config and a system config given as anonymous objects, and then
 * resolve and run it. Runs happen inside a SelrotixServiceDatabase scope, sometimes with a
 * SelrotixCloud that answers and records HTTP requests, and with the database address NoVista,
 * where nothing listens. The remaining tests check generated SQL as text, or run it against
 * in-memory SQLite through Dapper and read the mapped models back. Two tests change process-wide
 * state, the thread culture and the SqliteDbLocation environment variable, and restore it in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using PriviNia.Core.Commands;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core;
using PriviNia.Partners.Selrotix;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PriviNia.Tests.SelrotixPart
{
    public class SelrotixJobTests
    {
        /// <summary>A Vista database address where nothing listens, so a connection is refused at once.</summary>
        public const string NoVista = "127.0.0.1,1";

        /// <summary>
        /// Expression-bodied, so every read builds a new anonymous object. Its connection points at
        /// NoVista and its default company list is { 1 }, enough to pass config checks before a run
        /// tries to connect.
        /// </summary>
        public static object SystemConfig => new
        {
            ConnectionConfig = new { Server = NoVista, Database = "Viewpoint", Username = "u", Password = "p" },
            GroupConfigs = new { DefaultCompany = new[] { 1 } }
        };

        [Fact]
        public void Each_job_and_command_is_registered_by_name_and_resolves_from_its_container()
        {
            // Collects the ServiceName of every type in the part that carries
            // ServiceRunnerAttribute and drops unattributed types. The names are sorted so the
            // comparison does not depend on the order the types are declared in.
            var jobs = SelrotixJob.Part.GetTypes().Select(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName).Where(n => n != null).OrderBy(n => n);
            // This fixes the exact set of nine runner names: adding, removing or renaming a job
            // fails here until the list is updated.
            Assert.Equal(new[]
            {
                "Selrotix Attachment Synchronizer", "Selrotix Conformed Synchronizer", "Selrotix DataDirect", "Selrotix Download", "Selrotix Microservice",
                "Selrotix Service Synchronizer", "Selrotix Stream Upload", "Selrotix Upload Processor", "Viewpoint ApInvoice Download Runner"
            }, jobs);
            using (new SelrotixServiceDatabase())
            {
                foreach (var name in jobs)
                {
                    // Each job is built with an empty job config. Assert.IsType checks the exact
                    // runtime type, so resolving a subclass of the mapped runner type would also
                    // fail.
                    using (var container = SelrotixJob.Build(name, new { }, SystemConfig))
                        Assert.IsType(SelrotixJob.RunnerType(name), container.Resolve<IServiceRunner>());
                }
            }

            var system = SelrotixJob.Part.GetCustomAttribute<VelrilinSystemAttribute>();
            // Keys are "system name/command name". ToDictionary throws on a duplicate key, so two
            // commands sharing a name fail the test at this point.
            var commands = SelrotixJob.Part.GetTypes().Where(t => t.GetCustomAttribute<SystemCommandAttribute>() != null)
                .ToDictionary(t => $"{system.Name}/{t.GetCustomAttribute<SystemCommandAttribute>().Name}");
            Assert.Equal(new[] { "Selrotix/Ap_Unapproved_Invoice_Command", "Selrotix/Test Command" }, commands.Keys.OrderBy(k => k));
            foreach (var command in commands.Values)
            {
                // BuildCommand is keyed by the command's type, and the container is expected to
                // resolve that same concrete type.
                using (var container = SelrotixJob.BuildCommand(command, new { }, SystemConfig))
                    Assert.IsType(command, container.Resolve(command));
            }
        }
    
        [Fact]
        public void Conformed_synchronizer_stages_manufacturers_and_addresses_of_the_organization()
        {
            using (new SelrotixServiceDatabase())
            {
                // Both generators are scoped to organization 7, which the SQL writes as the quoted
                // literal '7'.
                var manufacturers = new EquipmentToSdbManufacturer(7).GenerateInsertSql();
                var addresses = new VendorBillingAddressToAddress(7, new AccountDbContext()).GenerateInsertSql();

                // Manufacturers are the distinct trimmed Make values of the source, and a null
                // Make becomes the name '(none)'.
                Assert.StartsWith("INSERT [SelrotixSdb].[dbo].[SdbManufacturers] ([Name], [OrganizationId], [CreatedUtc], [ModifiedUtc])" + Environment.NewLine +
                                  "SELECT DISTINCT ISNULL(LTRIM(RTRIM([source].[Make])), '(none)')", manufacturers);
                // Rows are inserted only when the left-joined destination has no ServiceDbId, so
                // running it again adds nothing already staged.
                Assert.EndsWith("WHERE [destination].[ServiceDbId] IS NULL AND" + Environment.NewLine + "([source].[OrganizationId] = '7')", manufacturers);
                // Blank address parts are stored as null and a null part matches a null part.
                Assert.StartsWith("INSERT [ConformedDatabase].[dbo].[Addresses] ([Organization_Id], [Address1], [Address2], [City], [State], [Country])", addresses);
                // ISNULL(source part, destination part) IS NULL holds only when both are null. For
                // example, Address2 '  ' trims to '' and becomes NULL, and it then matches a
                // destination Address2 of NULL. The destination side is compared under a
                // case-sensitive collation.
                Assert.Contains("OR (ISNULL(CASE WHEN LTRIM(RTRIM([source].[BillingAddress_Address2])) = '' THEN NULL ELSE LTRIM(RTRIM([source].[BillingAddress_Address2])) END, [destination].[Address2] COLLATE SQL_Latin1_General_CP1_CS_AS) IS NULL))", addresses);
                // The "NOT (" opens the clause that leaves out addresses already present in the
                // destination.
                Assert.Contains("WHERE [destination].[Id] IS NULL AND" + Environment.NewLine + "([source].[OrganizationId] = '7') AND" + Environment.NewLine + "NOT (", addresses);
            }
        }

        [Fact]
        public async Task Service_synchronizer_needs_a_default_company_before_it_reads_anything()
        {
            using (new SelrotixServiceDatabase())
            using (var container = SelrotixJob.Build("Selrotix Service Synchronizer", new { }, new { GroupConfigs = new { } }))
            {
                // Building and resolving succeed without DefaultCompany. The MissingFieldException
                // comes only from RunAsync, before any database read.
                var error = await Assert.ThrowsAsync<MissingFieldException>(() => container.Resolve<IServiceRunner>().RunAsync());
                Assert.Equal("The system configuration does not have a company ID specified.", error.Message);
            }
        }

        [Fact]
        public async Task Jobs_on_Vista_or_the_service_database_stop_at_its_connection()
        {
            using (new SelrotixServiceDatabase())
            using (var cloud = new SelrotixCloud())
            {
                // The microservice takes its own connection string, with Connect Timeout=1 so the
                // refused connection fails quickly. The stream upload gets an Organization_id so
                // it does not stop early, as it does with 0 in the stream upload test below.
                var jobs = new (string Name, object Config)[]
                {
                    ("Selrotix Microservice", new { ConnectionString = "Server=" + NoVista + ";Database=Viewpoint;User ID=u;Password=p;Connect Timeout=1", GroupConfigs = new { DefaultCompany = new[] { 1 } } }),
                    ("Selrotix Upload Processor", new { }),
                    ("Selrotix Stream Upload", new { StandardOptions = new { Organization_id = 1 } })
                };
                foreach (var job in jobs)
                {
                    // The shared cloud is passed as the fourth argument so that jobs reaching HTTP
                    // calls are answered locally.
                    using (var container = SelrotixJob.Build(job.Name, job.Config, SystemConfig, cloud))
                    {
                        // ThrowsAnyAsync accepts any exception type because the failure may arrive
                        // wrapped. GetBaseException unwraps to the innermost exception, which must
                        // be a SqlException, showing that the run got past config checks and
                        // stopped at connecting.
                        var error = await Assert.ThrowsAnyAsync<Exception>(() => container.Resolve<IServiceRunner>().RunAsync());
                        Assert.IsType<SqlException>(error.GetBaseException());
                    }
                }
            }
        }

        [Fact]
        public async Task ApInvoice_download_refuses_a_system_configuration_without_a_Vista_connection()
        {
            // No SelrotixServiceDatabase scope is opened here. ConnectionConfig has only a Server,
            // with no Database, Username or Password, and that is what RunAsync rejects.
            using (var container = SelrotixJob.Build("Viewpoint ApInvoice Download Runner", new { DownloadApInvoices = true }, new { ConnectionConfig = new { Server = NoVista }, GroupConfigs = new { DefaultCompany = new[] { 1 } } }))
            {
                var error = await Assert.ThrowsAsync<MissingFieldException>(() => container.Resolve<IServiceRunner>().RunAsync());
                Assert.Equal("System Config connection string details are not valid.", error.Message);
            }
        }

        [Fact]
        public async Task Jobs_without_work_finish_without_a_database()
        {
            // DataDirect with an empty config, and the attachment synchronizer with
            // DaysToProcessInvoices = 0, must both complete without throwing even though
            // SystemConfig points at NoVista.
            foreach (var job in new[] { ("Selrotix DataDirect", (object)new { }), ("Selrotix Attachment Synchronizer", new { DaysToProcessInvoices = 0 }) })
            {
                // Each job gets its own service-database scope and container, and both are
                // disposed before the next job.
                using (new SelrotixServiceDatabase())
                using (var container = SelrotixJob.Build(job.Item1, job.Item2, SystemConfig))
                    await container.Resolve<IServiceRunner>().RunAsync();
            }
        }

        [Fact]
        public async Task Commands_answer_and_validate_the_request_against_the_system_configuration()
        {
            // The job config value MrBucket = "yes" comes back inside the command's response text.
            using (var container = SelrotixJob.BuildCommand(typeof(TestCommand), new { MrBucket = "yes" }, SystemConfig))
            {
                var result = await container.Resolve<TestCommand>().ExecuteAsync(CancellationToken.None);
                Assert.Equal((SystemCommandRequestResultType.Succeeded, (object)"Mr. Bucket is Board James: yes"), (result.Status, result.Response));
            }

            // The system config lacks ConnectionConfig entirely. Assert.Single also fails if
            // validation reports any further error besides the missing connection.
            using (var container = SelrotixJob.BuildCommand(typeof(ApUnapprovedInvoiceCommand), new { }, new { GroupConfigs = new { DefaultCompany = new[] { 1 } } }))
            {
                var error = Assert.Single(await container.Resolve<ApUnapprovedInvoiceCommand>().ValidateAsync(CancellationToken.None));
                Assert.Equal((ErrorDescriptionType.Required, SourceType.SystemConfig, "ConnectionConfig"), (error.DescriptionType, error.SourceType, error.SourcePath));
            }
        }
    
        [Fact]
        public void Job_query_adds_no_insurance_column_whose_configured_name_is_blank()
        {
            // Blank insurance column names are skipped, and " " counts as blank as well as "".
            // With every name blank, no ", j.[" column appears.
            var sql = Job.QueryString(false, null, "", " ", "", "", null);
            Assert.DoesNotContain(", j.[", sql);
            // Given only as the third argument, the name becomes the column j.[udDivTemp] under
            // the alias InsuranceDivisionTemplateId.
            Assert.Contains(", j.[udDivTemp] [InsuranceDivisionTemplateId]", Job.QueryString(false, null, "udDivTemp"));
        }

        [Fact]
        public void Submittal_insert_fills_one_staging_row_with_its_listed_columns()
        {
            var template = new PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates.PMSMTemplate();
            var submittal = new Submittal { Company = 1, ProjectNumber = "12", SubmittalType = "SHOP", PhaseCode = "01-100", Notes = "n", Status = "OPEN", DateRecd = new DateTime(2024, 3, 4) };
            // The batch holds the single submittal with the template, company 1 and today's date.
            var batch = new PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses.VPBatchelor<Submittal>(new List<Submittal> { submittal }, template, 1, DateTime.Today);
            // With one submittal, exactly one insert string is produced for the staging table
            // named "Staging".
            var insert = Assert.Single(template.GenerateInsertStringsAndModifiers(batch, "Staging", "S1"));
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                // The columns are untyped, so SQLite stores whatever values the insert supplies.
                // The insert may only name columns in Col1 to Col10, or executing it fails.
                Dapper.SqlMapper.Execute(connection, "CREATE TABLE Staging (Col1, Col2, Col3, Col4, Col5, Col6, Col7, Col8, Col9, Col10)");
                Dapper.SqlMapper.Execute(connection, insert);
                // Col1, Col2, Col4 and Col7 hold company, project number, submittal type and
                // status. SQLite returns the integer 1 as the long 1L.
                var row = Assert.Single(Dapper.SqlMapper.Query(connection, "SELECT Col1, Col2, Col4, Col7 FROM Staging"));
                Assert.Equal(new object[] { 1L, "12", "SHOP", "OPEN" }, ((IDictionary<string, object>)row).Values.ToArray());
            }
        }

        [Fact]
        public void Subcontract_query_reads_the_retainage_option_into_the_model()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                // Minimal tables for the subcontract query. The vendor and job rows share the
                // header's vendor group/vendor (1/30) and company/job (1/'12'), and the header's
                // MaxRetgOpt is 'P'.
                Dapper.SqlMapper.Execute(connection, @"CREATE TABLE bSLHD (JCCo INT, Job TEXT, SLCo INT, SL TEXT, Description TEXT, VendorGroup INT, Vendor INT, PayTerms TEXT,
Status INT, CompGroup TEXT, OrigDate DATETIME, MaxRetgPct NUMERIC, MaxRetgAmt NUMERIC, Approved TEXT, MaxRetgOpt TEXT, KeyID INT, Notes TEXT);
CREATE TABLE bAPVM (VendorGroup INT, Vendor INT, KeyID INT);
CREATE TABLE bJCJM (JCCo INT, Job TEXT, KeyID INT);
INSERT INTO bSLHD VALUES (1, '12', 1, 'SL1', 'Steel', 1, 30, NULL, 0, NULL, NULL, 10, 0, 'Y', 'P', 5, NULL);
INSERT INTO bAPVM VALUES (1, 30, 6);
INSERT INTO bJCJM VALUES (1, '12', 7);");
                // The table hint is SQL Server's only; the query is otherwise run as written.
                var subcontract = Assert.Single(Dapper.SqlMapper.Query<Subcontract>(connection, Subcontract.SqlQuery().Replace("(NOLOCK)", ""), new { Companies = new[] { 1 } }));
                // The stored option 'P' is read as PercentOfSubcontract.
                Assert.Equal(SubcontractMaxRetainageOption.PercentOfSubcontract, subcontract.MaxRetainageOption);
            }
        }

        [Fact]
        public void Pending_change_order_query_reads_each_initiator_code_into_its_own_value()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                // Four change orders differ only in InitiatedBy: 'C', 'A', 'O' and NULL.
                Dapper.SqlMapper.Execute(connection, @"CREATE TABLE bPMOP (PMCo INT, Project TEXT, PCOType TEXT, PCO TEXT, Description TEXT, Issue INT, Contract TEXT,
PendingStatus INT, Date1 DATETIME, Date2 DATETIME, Date3 DATETIME, ApprovalDate DATETIME, Notes TEXT, IntExt TEXT, KeyID INT, ROMAmount NUMERIC, Details TEXT,
Reference TEXT, InitiatedBy TEXT, Priority INT, ReasonCode TEXT, BudgetType TEXT, SubType TEXT, ContractType TEXT, Status TEXT, POType TEXT,
ResponsiblePerson INT, DateCreated DATETIME, VendorGroup INT, ResponsibleFirm INT, PricingMethod TEXT);
INSERT INTO bPMOP (PMCo, Project, PCO, PendingStatus, KeyID, InitiatedBy, Priority, VendorGroup) VALUES
(1, '12', '1', 0, 1, 'C', 3, 1), (1, '12', '2', 0, 2, 'A', 3, 1), (1, '12', '3', 0, 3, 'O', 3, 1), (1, '12', '4', 0, 4, NULL, 3, 1);");
                // Ordering by KeyId lines the results up with the insert order, since the query's
                // own row order is not asserted.
                var orders = Dapper.SqlMapper.Query<PendingChangeOrder>(connection, PendingChangeOrder.SqlQuery(), new { CompanyCode = 1 }).OrderBy(o => o.KeyId);
                // 'C', 'A' and 'O' map to Customer, Architect and Owner, and a NULL code maps to
                // Other.
                Assert.Equal(new[] { InitiatedBy.Customer, InitiatedBy.Architect, InitiatedBy.Owner, InitiatedBy.Other }, orders.Select(o => o.InitiatedBy).ToArray());
            }
        }

        [Fact]
        public void Pending_change_order_item_query_reads_only_items_without_a_fixed_amount_as_calculated_totals()
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                // Item 1 has FixedAmountYN 'Y' with 500, and item 2 has 'N' with a NULL
                // FixedAmount.
                Dapper.SqlMapper.Execute(connection, @"CREATE TABLE bPMOI (PMCo INT, Project TEXT, PCOType TEXT, PCO TEXT, PCOItem TEXT, ACO TEXT, ACOItem TEXT, Description TEXT,
Status TEXT, ApprovedDate DATETIME, UM TEXT, Units NUMERIC, UnitPrice NUMERIC, PendingAmount NUMERIC, ApprovedAmt NUMERIC, Issue INT, Date1 DATETIME,
Date2 DATETIME, Date3 DATETIME, Contract TEXT, ContractItem TEXT, Approved TEXT, ApprovedBy TEXT, ForcePhaseYN TEXT, FixedAmountYN TEXT, FixedAmount NUMERIC,
Notes TEXT, BillGroup TEXT, ChangeDays INT, InterfacedDate DATETIME, ProjectCopy TEXT, BudgetNo TEXT, RFIType TEXT, RFI TEXT, KeyID INT, InterfacedBy TEXT);
INSERT INTO bPMOI (PMCo, Project, PCO, PCOItem, Units, UnitPrice, FixedAmountYN, FixedAmount, KeyID) VALUES
(1, '12', '1', '1', 0, 0, 'Y', 500, 1), (1, '12', '1', '2', 0, 0, 'N', NULL, 2);");
                var items = Dapper.SqlMapper.Query<PendingChangeOrderItem>(connection, PendingChangeOrderItem.SqlQuery(), new { CompanyCode = 1 }).OrderBy(i => i.KeyId);
                // Only the 'N' item is read as a calculated total.
                Assert.Equal(new[] { false, true }, items.Select(i => i.IsCalculatedTotal));
            }
        }

        [Fact]
        public void Job_cost_query_writes_the_filter_date_the_same_under_any_culture()
        {
            // The culture is saved so the finally block can restore it for later tests on this
            // thread.
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE formats dates as day.month.year, so any culture-dependent formatting in the
            // query would change the literal.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // The Local kind shows that the time is written as given, 13:02:03, with no shift
                // to UTC.
                var job = new JobFilterParameters { JCCo = 1, Job = "12", JobCostTransactionsSyncEnabledDate = new DateTime(2024, 3, 4, 13, 2, 3, DateTimeKind.Local) };
                // The filter is written in a fixed ISO-style form with milliseconds, whatever the
                // current culture.
                Assert.Contains("jc.PostedDate < '2024-03-04T13:02:03.000'", JobCostDetail.SqlQuery(job));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public async Task Stream_upload_sends_cleaned_codes_and_then_only_changed_records()
        {
            // A uniquely named temp directory keeps this run's files apart from other runs.
            var cache = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"selrotix_{Guid.NewGuid():N}")).FullName;
            // SqliteDbLocation is process-wide. It is cleared and the directory deleted in
            // finally, so later tests do not inherit the location or its files.
            Environment.SetEnvironmentVariable("SqliteDbLocation", cache);
            try
            {
                // Upload POSTs are answered with a file whose Id is 41, and every other request
                // gets an empty body.
                using (var cloud = new SelrotixCloud { Handler = r => r.Path.Contains("/api/Upload") ? "[{\"Id\":41}]" : "" })
                {
                    // Organization_id 0 makes the first RunAsync end early, and StreamUploadMode 1
                    // is echoed in each SetUploadedFile record.
                    var config = new { StreamUploadMode = 1, StandardOptions = new { Organization_id = 0 } };
                    using (var container = SelrotixJob.Build("Selrotix Stream Upload", config, SystemConfig, cloud))
                    {
                        // The concrete runner is resolved, rather than IServiceRunner, so
                        // UploadObjectsAsList can be called directly.
                        var runner = container.Resolve<ViewpointStreamUploadRunner>();
                        // Without a target organization the run ends before it reads or sends anything.
                        await runner.RunAsync();
                        Assert.Empty(cloud.Requests);

                        // The codes carry dashes, dots and spaces: "- 12.-" is cleaned to "12" and
                        // " 13 " to "13".
                        var jobs = new[] { new Job { KeyId = 1, JobCode = "- 12.-" }, new Job { KeyId = 2, JobCode = " 13 " } };
                        await runner.UploadObjectsAsList(jobs);
                        // Only job 2 changes between the two uploads, so only it should be sent
                        // the second time.
                        jobs[1].Description = "changed";
                        await runner.UploadObjectsAsList(jobs);
                    }
                    // Each upload POST's items are collected in request order, so uploads[0] is
                    // the first call and uploads[1] the second.
                    var uploads = cloud.Where("POST", "/service/api/Upload?SID=").Select(r => r.UploadedItems()).ToArray();
                    Assert.Equal(new[] { "12", "13" }, uploads[0].Select(j => (string)j["CleanJobCode"]));
                    // The second upload holds a single item, KeyId 2, because the unchanged job 1
                    // is left out.
                    Assert.Equal(2L, (long)Assert.Single(uploads[1])["KeyId"]);
                    var recorded = cloud.Where("POST", "/service/api/Organization/7/Partners/Selrotix/SetUploadedFile").Select(r => JObject.Parse(r.Text)).ToArray();
                    // Each upload is recorded with the file Id 41 returned by the handler and the
                    // count it sent: 2 for the first upload, then 1.
                    Assert.Equal(new[] { (41, 2, "Job", 1), (41, 1, "Job", 1) },
                        recorded.Select(c => ((int)c["UploadFileId"], (int)c["Count"], (string)c["ObjectName"], (int)c["StreamUploadMode"])));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("SqliteDbLocation", null);
                // Recursive delete removes everything written under the directory during the run.
                Directory.Delete(cache, true);
            }
        }
    }
}
