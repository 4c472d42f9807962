/*
 * Runs each Sage 300 service job of the part against a SageDb and FakeCloud set up for it, then
 * checks what the job wrote to the database and sent to the cloud. The first test resolves every
 * runner with its cache readers and action handlers from the container without running it. Each
 * other test enables one data object in the job config, seeds the tables that object reads, runs
 * the job once or more through Sage300Job.RunAsync, and asserts on the recorded cache syncs,
 * closed actions and table contents. Helpers build shared databases, an all-on config for any
 * config type, and tables shaped after a reader's own SELECT text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Xunit;

namespace PriviNia.Tests.Sage300Attachments
{
    public class Sage300JobTests
    {
        /// <summary>A job config with every switch on: each bool true, each section filled.</summary>
        private static JObject AllOn(Type type, int depth = 0)
        {
            // Only writable properties are set: bools become true, and class-typed properties
            // outside System namespaces become nested objects built the same way, stopping at
            // depth 4 so a cycle among config types ends. Strings, numbers and enums are left out
            // and keep their defaults, and a type with no namespace is skipped because null ==
            // false is false.
            var config = new JObject();
            foreach (var property in type.GetProperties().Where(p => p.CanWrite))
                if (property.PropertyType == typeof(bool))
                    config[property.Name] = true;
                else if (depth < 4 && property.PropertyType.IsClass && property.PropertyType.Namespace?.StartsWith("System") == false)
                    config[property.Name] = AllOn(property.PropertyType, depth + 1);
            return config;
        }

        /// <summary>
        /// "acme" is the organization UrlPart that BuildAsync sets, so every expected cache sync
        /// path starts with this prefix.
        /// </summary>
        private const string Subscriber = "/appnetwork/subscribers/acme/";

        [Fact]
        public async Task Each_job_resolves_from_the_container_with_its_readers_and_handlers()
        {
            // StringComparer.Ordinal sorts uppercase before lowercase, which puts the three
            // "Sage300..." names ahead of the "sage300/..." ones. The list must match the
            // attributed runner types exactly, so adding or renaming a runner changes it.
            Assert.Equal(new[] { "Sage300 Action Processor", "Sage300 Cache Writer", "Sage300SI Dummy So The System Config Will Be Found",
                "sage300/ap/1 Action Processor", "sage300/ap/1 Cache Writer", "sage300/eq/1 Action Processor", "sage300/eq/1 Cache Writer",
                "sage300/gl/1 Cache Writer", "sage300/jc/1 Action Processor", "sage300/jc/1 Cache Writer", "sage300/pj/1 Cache Writer",
                "sage300/pr/1 Action Processor", "sage300/pr/1 Cache Writer" }, Sage300Job.ServiceNames.OrderBy(n => n, StringComparer.Ordinal));

            using var db = new SageDb();
            foreach (var name in Sage300Job.ServiceNames)
            {
                // AllOn turns every switch in the runner's config type on, so each reader and
                // handler the runner builds from its config is present to be checked.
                var configType = Sage300Job.RunnerType(name).GetCustomAttributes(typeof(ServiceRunnerAttribute), false).Cast<ServiceRunnerAttribute>().Single().ConfigSchemaType;
                // Each job gets a new FakeCloud but all share one SageDb with no data tables,
                // which is enough since the jobs are resolved but never run.
                using var job = await Sage300Job.BuildAsync(name, AllOn(configType), new FakeCloud(), db);
                var runner = job.Container.Resolve<IServiceRunner>();
                Assert.IsType(Sage300Job.RunnerType(name), runner);

                // Readers are read through reflection, and a runner without a ReaderObjects
                // property counts as having none. Each reader is resolved in a child scope holding
                // the reader's own registrations and its config.
                var readers = runner.GetType().GetProperty("ReaderObjects")?.GetValue(runner) as IEnumerable<CacheDataReaderInfo> ?? new CacheDataReaderInfo[0];
                foreach (var reader in readers)
                    using (var scope = job.Container.BeginLifetimeScope(c => { reader.ContainerBuilding(c); c.RegisterInstance(reader.Config); }))
                        Assert.NotNull(reader.InstanceResolver(scope));

                var handlers = runner.GetType().GetProperty("QueuedActionHandlers")?.GetValue(runner) as IEnumerable<QueuedActionHandlerInfo> ?? new QueuedActionHandlerInfo[0];
                // The handler type is registered in a child scope together with its config, as
                // itself and as QueuedActionHandlerConfig, and must resolve there.
                foreach (var handler in handlers)
                    using (var scope = job.Container.BeginLifetimeScope(c => { c.RegisterType(handler.HandlerType); c.RegisterInstance(handler.QueuedActionHandlerConfig).AsSelf().As<QueuedActionHandlerConfig>(); }))
                        Assert.NotNull(scope.Resolve(handler.HandlerType));
                // Exclusive or: every runner except the one named "Dummy" must have readers or
                // handlers, never both and never neither.
                Assert.True(name.Contains("Dummy") || readers.Any() ^ handlers.Any(), name);
            }
        }
    
        [Fact]
        public async Task Eq_cache_writer_uploads_equipment_with_its_custom_fields_read_over_odbc()
        {
            // E2 is inserted before E1 yet the expected upload lists E1 first. E2 has no
            // custom-fields row, so its expected Color is empty; the indexer chain still needs a
            // __custom_fields object on E2's record, since indexing a missing one would throw.
            using var db = new SageDb()
                .Table("EQM_MASTER__EQUIPMENT", "Equipment*", "Description", "Week_To_Date_Cost")
                .Table("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", "Equipment*", "Color")
                .Row("EQM_MASTER__EQUIPMENT", "E2", "Loader", "9").Row("EQM_MASTER__EQUIPMENT", "E1", "Crane", "5")
                .Row("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", "E1", "Red");
            var cloud = new FakeCloud();
            using var job = await Sage300Job.BuildAsync("sage300/eq/1 Cache Writer", new { ApiConfig = new { EquipmentConfig = new { Enable = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var sync = Assert.Single(cloud.CacheSyncs);
            Assert.Equal(Subscriber + "sage300/eq/1/data/equipment/cache/sync", sync.Path);
            Assert.Equal(new[] { "upsert:E1:Crane:Red", "upsert:E2:Loader:" }, sync.Body.Select(o => $"{o["operation"]}:{o["data"]["Equipment"]}:{o["data"]["Description"]}:{o["data"]["__custom_fields"]["Color"]}"));
            // Week_To_Date_Cost is a column of the table, yet no uploaded record may carry it.
            Assert.All(sync.Body, o => Assert.Null(o["data"]["Week_To_Date_Cost"]));
        }
    
        [Fact]
        public async Task Eq_action_processor_adds_a_queued_equipment_and_closes_the_action_with_the_stored_row()
        {
            // The type table is seeded with CR, the Equipment_Type the queued add names; the main
            // and custom tables start empty.
            using var db = new SageDb()
                .Table("EQM_MASTER__EQUIPMENT", "Equipment*", "Description", "Equipment_Type")
                .Table("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", "Equipment*", "Color")
                .Table("EQM_MASTER__EQUIPMENT_TYPE", "Equipment_Type*").Row("EQM_MASTER__EQUIPMENT_TYPE", "CR");
            var cloud = new FakeCloud();
            // Color travels under __custom_fields, and the two Query assertions check it lands in
            // the custom-fields table while the other values go to the main table.
            cloud.Queue("equipment", "add", new { Equipment = "E3", Description = "Dozer", Equipment_Type = "CR", __custom_fields = new { Color = "Blue" } });
            using var job = await Sage300Job.BuildAsync("sage300/eq/1 Action Processor", new { ApiConfig = new { Equipment = new { Enable_add = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            Assert.Equal(new[] { new object[] { "E3", "Dozer", "CR" } }, db.Query("SELECT * FROM EQM_MASTER__EQUIPMENT"));
            Assert.Equal(new[] { new object[] { "E3", "Blue" } }, db.Query("SELECT * FROM EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS"));
            var close = Assert.Single(cloud.ClosedActions).Body;
            Assert.Equal("Successful", close["status"]);
            Assert.Equal("E3", close["resultData"]["Equipment"]);
            // The cache change is keyed by the data object path without the "sage300/" prefix, and
            // its key puts "equipment/" before the equipment id, with operation "update" though
            // the action was an add.
            var change = close["cacheChanges"]["eq/1/data/equipment"].Single();
            Assert.Equal(("update", "equipment/E3", "Blue"), ((string)change["operation"], (string)change["key"], (string)change["data"]["__custom_fields"]["Color"]));
        }
    
        [Fact]
        public async Task Gl_cache_writer_uploads_new_and_changed_account_prefixes_only()
        {
            // The custom-fields table, keyed by Account_Prefix_A_Custom_Field, gives prefix 10 the
            // region N; prefix 20 has no row, so its expected Region is empty.
            using var db = new SageDb()
                .Table("GLM_MASTER__ACCOUNT_PREFIX_A", "Account_Prefix_A*", "Account_Prefix_A_Description")
                .Table("GLM_MASTER__ACCOUNT_PREFIX_A_CUSTOM_FIELDS", "Account_Prefix_A_Custom_Field*", "Region")
                .Row("GLM_MASTER__ACCOUNT_PREFIX_A", "10", "North").Row("GLM_MASTER__ACCOUNT_PREFIX_A", "20", "South")
                .Row("GLM_MASTER__ACCOUNT_PREFIX_A_CUSTOM_FIELDS", "10", "N");
            var cloud = new FakeCloud();
            using var job = await Sage300Job.BuildAsync("sage300/gl/1 Cache Writer", new { ApiConfig = new { AccountPrefixAConfig = new { Enable = true } } }, cloud, db);

            // The job runs three times on one context, so the change-detector files in its
            // DbFolder carry over between runs: the second run finds nothing new and the third
            // finds only prefix 20 changed.
            await Sage300Job.RunAsync(job);
            await Sage300Job.RunAsync(job);
            db.Execute("UPDATE GLM_MASTER__ACCOUNT_PREFIX_A SET Account_Prefix_A_Description = 'East' WHERE Account_Prefix_A = '20'");
            await Sage300Job.RunAsync(job);

            var syncs = cloud.CacheSyncs.ToList();
            Assert.All(syncs, s => Assert.Equal(Subscriber + "sage300/gl/1/data/account_prefix_a/cache/sync", s.Path));
            // The expected list is flattened across every sync, so a run that posts nothing, or an
            // empty batch, adds no entries.
            Assert.Equal(new[] { "10:North:N", "20:South:", "20:East:" },
                syncs.SelectMany(s => s.Body).Select(o => $"{o["data"]["Account_Prefix_A"]}:{o["data"]["Account_Prefix_A_Description"]}:{o["data"]["__custom_fields"]["Region"]}"));
        }
    
        [Fact]
        public async Task Pr_cache_writer_uploads_unions_under_their_Union_ID()
        {
            using var db = new SageDb()
                .Table("PRS_SYSTEM__UNION", "Union_ID*", "Union_Description")
                .Row("PRS_SYSTEM__UNION", "U2", "Carpenters").Row("PRS_SYSTEM__UNION", "U1", "Electricians");
            var cloud = new FakeCloud();
            // This runner's config keeps UnionConfig at the top level and switches it with
            // UploadObject rather than ApiConfig and Enable.
            using var job = await Sage300Job.BuildAsync("sage300/pr/1 Cache Writer", new { UnionConfig = new { UploadObject = true } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var sync = Assert.Single(cloud.CacheSyncs);
            Assert.Equal(Subscriber + "sage300/pr/1/data/unions/cache/sync", sync.Path);
            // U1 is expected ahead of U2 although it was inserted second.
            Assert.Equal(new[] { "U1:Electricians", "U2:Carpenters" }, sync.Body.Select(o => $"{o["data"]["Union_ID"]}:{o["data"]["Union_Description"]}"));
        }

        /// <summary>A stored deduction of employee E1 (D1, formula F1) and what its validator looks up.</summary>
        internal static SageDb DeductionDb() => new SageDb()
            .Table("PRM_MASTER__EMPLOYEE", "Employee*").Row("PRM_MASTER__EMPLOYEE", "E1")
            .Table("PRS_SYSTEM__DEDUCTION", "Deduction_ID*").Row("PRS_SYSTEM__DEDUCTION", "D1")
            .Table("PRM_MASTER__EMPLOYEE_DEDUCT", "Employee*", "Deduction_ID*", "Calc_Method", "Frequency", "Period", "Formula", "YTD_Deduction")
            .Row("PRM_MASTER__EMPLOYEE_DEDUCT", "E1", "D1", "Default", "Check", "Check", "F1", "40")
            .Enum("PRM_MASTER__EMPLOYEE_DEDUCT", "Calc_Method", "Default").Enum("PRM_MASTER__EMPLOYEE_DEDUCT", "Frequency", "Check").Enum("PRM_MASTER__EMPLOYEE_DEDUCT", "Period", "Check");

        [Fact]
        public async Task Pr_action_processor_changes_the_named_columns_of_an_employee_deduction()
        {
            using var db = DeductionDb();
            var cloud = new FakeCloud();
            // The change names Formula and YTD_Deduction, yet the expected row keeps YTD_Deduction
            // at "40" while Formula becomes F7, and the cache change reports those same values.
            cloud.Queue("employee_deductions", "change", new { __key = new { Employee = "E1", Deduction_ID = "D1" }, Formula = "F7", YTD_Deduction = 0 });
            using var job = await Sage300Job.BuildAsync("sage300/pr/1 Action Processor", new { Employee_Deductions_Change_Config = new { ProcessQueuedEvent = true } }, cloud, db);

            await Sage300Job.RunAsync(job);

            Assert.Equal(new[] { new object[] { "F7", "40" } }, db.Query("SELECT Formula, YTD_Deduction FROM PRM_MASTER__EMPLOYEE_DEDUCT"));
            var close = Assert.Single(cloud.ClosedActions).Body;
            // The close carries both an action status and a success flag in its result data.
            Assert.Equal(("Successful", true), ((string)close["status"], (bool)close["resultData"]["success"]));
            var change = close["cacheChanges"]["pr/1/data/employee_deductions"].Single();
            // The cache key is "natural/" followed by both key columns in their key order,
            // Employee then Deduction_ID.
            Assert.Equal(("natural/E1/D1", "F7", "40"), ((string)change["key"], (string)change["data"]["Formula"], (string)change["data"]["YTD_Deduction"]));
        }
    
        [Fact]
        public async Task Jc_cache_writer_uploads_standard_categories_with_their_columns()
        {
            using var db = new SageDb()
                .Table("JCM_MASTER__STANDARD_CATEGORY", "Category*", "Description", "Accumulate_As")
                .Row("JCM_MASTER__STANDARD_CATEGORY", "L", "Labor", "Labor").Row("JCM_MASTER__STANDARD_CATEGORY", "M", "Material", "Material");
            var cloud = new FakeCloud();
            // The only switch on is StandardCategories, so a single sync to the
            // standard_categories path is expected.
            using var job = await Sage300Job.BuildAsync("sage300/jc/1 Cache Writer", new { ApiConfig = new { StandardCategories = new { Enable = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var sync = Assert.Single(cloud.CacheSyncs);
            Assert.Equal(Subscriber + "sage300/jc/1/data/standard_categories/cache/sync", sync.Path);
            Assert.Equal(new[] { "L:Labor", "M:Material" }, sync.Body.Select(o => $"{o["data"]["Category"]}:{o["data"]["Description"]}"));
        }
    
        [Fact]
        public async Task Jc_action_processor_saves_an_attachment_and_links_it_to_the_commitment()
        {
            using var db = new SageDb()
                .Table("JCM_MASTER__COMMITMENT", "Commitment*", "Commitment_File_Links").Row("JCM_MASTER__COMMITMENT", "C1", "old.pdf");
            // The docs folder under Folder does not exist before the run; reading the file back
            // afterwards requires the job to have written it there.
            var path = System.IO.Path.Combine(db.Folder, "docs", "c1.pdf");
            var cloud = new FakeCloud();
            // The FakeCloud serves these bytes at exactly the URI FileDownloadLink names, so the
            // download never reaches a path-based answer.
            cloud.Files["http://files.test/f/1"] = new byte[] { 1, 2, 3 };
            cloud.Queue("commitments", "add_attachment", new { Commitment = "C1", FileDownloadLink = "http://files.test/f/1", PersistToFilePath = path, CollisionResolution = "Overwrite" });
            using var job = await Sage300Job.BuildAsync("sage300/jc/1 Action Processor", new { ApiConfig = new { Commitment = new { Enable_add_attachment = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            Assert.Equal(new byte[] { 1, 2, 3 }, System.IO.File.ReadAllBytes(path));
            // The saved path is appended to the existing links after a "|" separator, keeping
            // "old.pdf" first.
            Assert.Equal("old.pdf|" + path, db.Query("SELECT Commitment_File_Links FROM JCM_MASTER__COMMITMENT")[0][0]);
            var close = Assert.Single(cloud.ClosedActions).Body;
            // FoundCollision is false because no file was at the path before the job saved one.
            Assert.Equal(("Successful", "C1", path, false), ((string)close["status"], (string)close["resultData"]["Commitment"], (string)close["resultData"]["SavedToFilePath"], (bool)close["resultData"]["FoundCollision"]));
        }
    
        /// <summary>Makes the table that one of a reader's SELECT statements reads, with the columns it names.</summary>
        private static void CreateTableOf(SageDb db, Type reader, string queryField, string table)
        {
            // Reads a private static string field of the reader type. IndexOf is case-sensitive
            // and returns -1 when "FROM" is missing, which makes Substring throw.
            var query = (string)reader.GetField(queryField, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            // Matches each line before FROM holding a column and an alias with an optional
            // trailing comma, and keeps the column: "  commitment_co_index Commitment_CO_Index,"
            // gives commitment_co_index. A line with three words, such as one starting with
            // SELECT, does not match.
            var columns = System.Text.RegularExpressions.Regex.Matches(query.Substring(0, query.IndexOf("FROM")), @"^\s*(\w+)\s+\w+,?\s*$", System.Text.RegularExpressions.RegexOptions.Multiline)
                .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value);
            // Columns get no type, which SQLite accepts, so inserted text is stored as given.
            db.Execute($"CREATE TABLE {table} ({string.Join(", ", columns)})");
        }

        [Fact]
        public async Task Pj_cache_writer_uploads_change_orders_with_their_detail_lines()
        {
            using var db = new SageDb();
            var reader = typeof(Velrilin.Attachments.Sage300.SystemInterfaces.pj._1.commitment_change_orders.CommitmentChangeOrderDataReader);
            CreateTableOf(db, reader, "MainQuery", "PJD_DOCUMENT__COMMITMENT_CO");
            CreateTableOf(db, reader, "LineItemsQuery", "PJD_DOCUMENT__COMMITMENT_CO_DETAIL");
            // Change order 1 gets two detail lines and change order 2 none; detail 13 points at
            // index 9, which has no header, and must appear in no upload.
            db.Execute("INSERT INTO PJD_DOCUMENT__COMMITMENT_CO (commitment_co_index, commitment, description) VALUES ('1', 'C1', 'Extra steel'), ('2', 'C1', 'Credit')");
            db.Execute("INSERT INTO PJD_DOCUMENT__COMMITMENT_CO_DETAIL (commitment_co_detail_index, commitment_co_index, description) VALUES ('11', '1', 'Beams'), ('12', '1', 'Bolts'), ('13', '9', 'Orphan')");
            var cloud = new FakeCloud();
            using var job = await Sage300Job.BuildAsync("sage300/pj/1 Cache Writer", new { ApiConfig = new { CommitmentChangeOrder = new { Enable = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var sync = Assert.Single(cloud.CacheSyncs);
            Assert.Equal(Subscriber + "sage300/pj/1/data/commitment_co/cache/sync", sync.Path);
            // Change order 2 may come without Line_Items; ?. and ?? turn a missing array into an
            // empty list, so both a missing and an empty array pass.
            Assert.Equal(new[] { "1:Extra steel:Beams,Bolts", "2:Credit:" },
                sync.Body.Select(o => $"{o["data"]["Commitment_CO_Index"]}:{o["data"]["Description"]}:{string.Join(",", o["data"]["Line_Items"]?.Select(i => (string)i["Description"]) ?? new string[0])}"));
            // Line items are expected without their parent's Commitment_CO_Index.
            Assert.All(sync.Body[0]["data"]["Line_Items"], i => Assert.Null(i["Commitment_CO_Index"]));
        }
    
        /// <summary>Vendor V1's insurance compliance record 5, and the custom list of compliance types.</summary>
        internal static SageDb ComplianceDb() => new SageDb()
            .Table("APM_MASTER__VENDOR_MISC_COMPLIANCE", "Vendor_Misc_Compliance_Id*", "Vendor", "Misc_Compl_Type", "Description", "Row_ID")
            .Row("APM_MASTER__VENDOR_MISC_COMPLIANCE", "5", "V1", "INS", "Liability", "r5")
            .Table("CTL_TS__CUSTOMLISTS", "field_code", "list_item").Row("CTL_TS__CUSTOMLISTS", "206", "INS").Row("CTL_TS__CUSTOMLISTS", "206", "LIC");

        [Fact]
        public async Task Ap_cache_writer_uploads_vendor_compliance_records()
        {
            using var db = ComplianceDb();
            var cloud = new FakeCloud();
            using var job = await Sage300Job.BuildAsync("sage300/ap/1 Cache Writer", new { ApiConfig = new { VendorMiscCompliance = new { Enable = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var sync = Assert.Single(cloud.CacheSyncs);
            Assert.Equal(Subscriber + "sage300/ap/1/data/vendor_misc_compl/cache/sync", sync.Path);
            var record = sync.Body.Single()["data"];
            // The id is stored as the text "5" and read back through Json.NET's conversion to
            // long.
            Assert.Equal((5L, "V1", "INS", "Liability"), ((long)record["Vendor_Misc_Compliance_Id"], (string)record["Vendor"], (string)record["Misc_Compl_Type"], (string)record["Description"]));
        }

        [Fact]
        public async Task Ap_action_processor_changes_a_vendor_compliance_record()
        {
            using var db = ComplianceDb();
            var cloud = new FakeCloud();
            // The change also names Vendor V9, yet the stored row keeps V1, while type and
            // description change to LIC and License.
            cloud.Queue("vendor_misc_compl", "change", new { __key = new { Vendor_Misc_Compliance_Id = 5 }, Misc_Compl_Type = "LIC", Description = "License", Vendor = "V9" });
            using var job = await Sage300Job.BuildAsync("sage300/ap/1 Action Processor", new { ApiConfig = new { VendorMiscCompliance = new { Enable_change = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            Assert.Equal(new[] { new object[] { "LIC", "License", "V1" } }, db.Query("SELECT Misc_Compl_Type, Description, Vendor FROM APM_MASTER__VENDOR_MISC_COMPLIANCE"));
            var close = Assert.Single(cloud.ClosedActions).Body;
            Assert.Equal("Successful", close["status"]);
            var change = close["cacheChanges"]["ap/1/data/vendor_misc_compl"].Single();
            // The cache key is "id/" followed by the compliance record's id, with operation
            // "upsert".
            Assert.Equal(("upsert", "id/5", "License"), ((string)change["operation"], (string)change["key"], (string)change["data"]["Description"]));
        }
    
        [Fact]
        public async Task Sage300_cache_writer_uploads_accounting_periods_with_their_current_and_previous_period()
        {
            // Period_Code selects the current period, and the previous one is the code below it:
            // prefix 1 with code 2 expects period 2 then 1, prefix 2 with code 1 wraps to period
            // 12 from Period_End_12__1_Yr_Ago. Prefix 3 with code 13 is expected to upload
            // nothing. End dates are stored year-month-day but expected as month/day/year.
            using var db = new SageDb()
                .Table("GLM_MASTER__ACCOUNT_PREFIX_A", "Account_Prefix_A*", "Account_Prefix_A_Description", "Period_Code", "Period_End_1__Current", "Period_End_2__Current", "Period_End_12__Current", "Period_End_12__1_Yr_Ago")
                .Row("GLM_MASTER__ACCOUNT_PREFIX_A", "1", "Main", "2", "2024-01-31", "2024-02-29", "2024-12-31", "2023-12-31")
                .Row("GLM_MASTER__ACCOUNT_PREFIX_A", "2", "West", "1", "2024-01-31", "2024-02-29", "2024-12-31", "2023-12-31")
                .Row("GLM_MASTER__ACCOUNT_PREFIX_A", "3", "Closed", "13", "2024-01-31", "2024-02-29", "2024-12-31", "2023-12-31");
            var cloud = new FakeCloud();
            // Every config property whose name ends in "Config" gets an UploadObject switch, true
            // only for AccountingPeriodConfig, so no other data object uploads.
            var onlyPeriods = new JObject(typeof(Velrilin.Attachments.Sage300.ConfigModels.Sage300CacheWriterConfig).GetProperties().Where(p => p.Name.EndsWith("Config"))
                .Select(p => new JProperty(p.Name, new JObject { ["UploadObject"] = p.Name == "AccountingPeriodConfig" })));
            using var job = await Sage300Job.BuildAsync("Sage300 Cache Writer", onlyPeriods, cloud, db);

            await Sage300Job.RunAsync(job);

            var sync = Assert.Single(cloud.CacheSyncs);
            // The accounting periods sync goes under ap/1 although the runner is "Sage300 Cache
            // Writer".
            Assert.Equal(Subscriber + "sage300/ap/1/data/accounting_periods/cache/sync", sync.Path);
            Assert.Equal(new[] { "1:Main:2 02/29/2024:1 01/31/2024", "2:West:1 01/31/2024:12 12/31/2023" },
                sync.Body.Select(o => o["data"]).Select(p => $"{p["id"]}:{p["description"]}:{p["currentPeriod"]["code"]} {p["currentPeriod"]["endDate"]}:{p["previousPeriod"]["code"]} {p["previousPeriod"]["endDate"]}"));
        }
    
        [Fact]
        public async Task Sage300_action_processor_posts_a_queued_invoice_batch_through_xml_messaging()
        {
            // No tables are needed: the default XML config routes the APPost target through the
            // catalog to APMessaging and uses Folder as ApDataConnectionUrl, where the posted
            // batch file is expected, named after the library and batch.
            using var db = new SageDb();
            var cloud = new FakeCloud();
            cloud.Queue("invoice_batches", "add", new
            {
                Batch = "B1", ApplicationOfOrigin = "AP", BatchSource = "Velrilin",
                InvoiceList = new[] { new { Invoice = "I1", Vendor = "V1", Amount = "10.00", InvoiceDate = "2024-03-01", AccountingDate = "2024-03-31" } }
            });
            using var job = await Sage300Job.BuildAsync("Sage300 Action Processor", new { InvoiceBatch_Add_Config = new { ProcessQueuedEvent = true } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var posted = System.Xml.Linq.XElement.Load(System.IO.Path.Combine(db.Folder, "APMessaging-Batch-B1.xml"));
            Assert.Equal(("I1", "V1", "2024-03-01"), ((string)posted.Element("InvoiceList").Element("Invoice").Attribute("ID"), (string)posted.Element("InvoiceList").Element("Invoice").Attribute("Vendor"), (string)posted.Element("InvoiceList").Element("Invoice").Attribute("InvoiceDate")));
            var close = Assert.Single(cloud.ClosedActions).Body;
            Assert.Equal(("Successful", "B1"), ((string)close["status"], (string)close["resultData"]["Batch"]));
            // One result per posted invoice, each naming its invoice, vendor and status.
            Assert.Equal("I1:V1:Succeeded", string.Join(",", close["resultData"]["PostedBatchResults"].Select(r => $"{r["Invoice"]}:{r["Vendor"]}:{r["Status"]}")));
        }
    }
}
