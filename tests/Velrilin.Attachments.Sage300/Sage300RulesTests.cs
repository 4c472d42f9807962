/*
 * Tests the Sage 300 action processors' rules against a SageDb test database and a FakeCloud. Each
 * test queues one action in the fake cloud and builds a job by service name, with an ApiConfig
 * that enables that action. It then runs the job once and checks the body of the single action the
 * job closed, along with the database rows afterwards. The cases are refused adds, changes of
 * unknown keys, a reader that throws, custom-field writes, a refused attachment and a job cost
 * cache refresh with delete detection.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PriviNia.Tests.Sage300Attachments
{
    public class Sage300RulesTests
    {
        /// <summary>
        /// Builds the three equipment tables with one equipment type, CR, and one equipment row, E1
        /// (a Crane of type CR). The custom-field table starts empty, so each test decides whether
        /// E1 has a custom-field row.
        /// </summary>
        private static SageDb EquipmentDb() => new SageDb()
            .Table("EQM_MASTER__EQUIPMENT", "Equipment*", "Description", "Equipment_Type")
            .Table("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", "Equipment*", "Color")
            .Table("EQM_MASTER__EQUIPMENT_TYPE", "Equipment_Type*").Row("EQM_MASTER__EQUIPMENT_TYPE", "CR")
            .Row("EQM_MASTER__EQUIPMENT", "E1", "Crane", "CR");

        /// <summary>
        /// Queues one action on the equipment data object and runs the eq action processor once,
        /// with add and change both enabled so this one helper serves both kinds of test. It
        /// returns the closed action's body; Assert.Single fails the test when no action or several
        /// actions were closed.
        /// </summary>
        private static async Task<JObject> RunEqActionAsync(SageDb db, string action, object data)
        {
            var cloud = new FakeCloud();
            cloud.Queue("equipment", action, data);
            using var job = await Sage300Job.BuildAsync("sage300/eq/1 Action Processor", new { ApiConfig = new { Equipment = new { Enable_add = true, Enable_change = true } } }, cloud, db);
            await Sage300Job.RunAsync(job);
            return Assert.Single(cloud.ClosedActions).Body;
        }

        [Fact]
        public async Task An_add_that_fails_validation_is_refused_field_by_field_and_writes_nothing()
        {
            using var db = EquipmentDb();

            // Description is absent and type XX is not in the type table, so the test expects
            // errors on Equipment, Equipment_Type and Description.
            var close = await RunEqActionAsync(db, "add", new { Equipment = "E12345678901", Equipment_Type = "XX" });

            Assert.Equal(("Failed", "Bad Request"), ((string)close["status"], (string)close["resultData"]["Code"]));
            // A field may draw several errors, so each error must name exactly one Source, and the
            // sources are de-duplicated and sorted before they are compared.
            Assert.Equal(new[] { "Description", "Equipment", "Equipment_Type" },
                close["resultData"]["Errors"].Select(e => (string)e["Source"].Single()).Distinct().OrderBy(s => s));
            Assert.Contains(close["resultData"]["Errors"], e => (string)e["Text"] == "The specified Equipment_Type does not exist");
            // Only the seeded E1 row remains, which shows that a refused add inserts nothing.
            Assert.Single(db.Query("SELECT * FROM EQM_MASTER__EQUIPMENT"));
        }

        [Fact]
        public async Task A_change_of_an_unknown_record_is_answered_not_found()
        {
            using var db = EquipmentDb();

            // E9 is not in the equipment table, so the change must close as Not Found with a
            // single error on the key field.
            var close = await RunEqActionAsync(db, "change", new { __key = new { Equipment = "E9" }, Description = "Gone" });

            Assert.Equal(("Failed", "Not Found"), ((string)close["status"], (string)close["resultData"]["Code"]));
            var error = close["resultData"]["Errors"].Single();
            Assert.Equal(("Equipment", "The specified Equipment does not exist."), ((string)error["Source"].Single(), (string)error["Text"]));
        }

        [Fact]
        public async Task A_rental_change_whose_key_names_no_equipment_is_answered_not_found_and_changes_no_rental()
        {
            // The test builds its own rental table holding only E1 and E2.
            using var db = new SageDb()
                .Table("EQM_MASTER__EQUIPMENT_RENTAL", "Equipment*", "Rental_company")
                .Row("EQM_MASTER__EQUIPMENT_RENTAL", "E1", "Acme").Row("EQM_MASTER__EQUIPMENT_RENTAL", "E2", "Best");
            var cloud = new FakeCloud();
            // The key object is empty and names no equipment. The test expects Not Found, and both
            // rows staying as seeded shows that no update fell on every row.
            cloud.Queue("equipment_rentals", "change", new { __key = new { }, Rental_company = "Zed" });
            using var job = await Sage300Job.BuildAsync("sage300/eq/1 Action Processor", new { ApiConfig = new { EquipmentRental = new { Enable_change = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var close = Assert.Single(cloud.ClosedActions).Body;
            Assert.Equal(("Failed", "Not Found"), ((string)close["status"], (string)close["resultData"]["Code"]));
            // The rows are ordered by Equipment so that the comparison does not depend on storage
            // order.
            Assert.Equal(new[] { new object[] { "E1", "Acme" }, new object[] { "E2", "Best" } }, db.Query("SELECT * FROM EQM_MASTER__EQUIPMENT_RENTAL ORDER BY Equipment"));
        }

        [Fact]
        public async Task An_ownership_change_of_equipment_without_an_ownership_row_is_answered_not_found()
        {
            using var db = new SageDb()
                .Table("EQM_MASTER__EQUIPMENT_OWNERSHIP", "Equipment*", "Purchased_from")
                .Row("EQM_MASTER__EQUIPMENT_OWNERSHIP", "E1", "Acme");
            var cloud = new FakeCloud();
            // Only E1 has an ownership row, so a change keyed on E9 has nothing to update.
            cloud.Queue("equipment_ownerships", "change", new { __key = new { Equipment = "E9" }, Purchased_from = "Zed" });
            using var job = await Sage300Job.BuildAsync("sage300/eq/1 Action Processor", new { ApiConfig = new { EquipmentOwnership = new { Enable_change = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var close = Assert.Single(cloud.ClosedActions).Body;
            Assert.Equal(("Failed", "Not Found"), ((string)close["status"], (string)close["resultData"]["Code"]));
            Assert.Equal(new[] { new object[] { "E1", "Acme" } }, db.Query("SELECT * FROM EQM_MASTER__EQUIPMENT_OWNERSHIP"));
        }

        [Fact]
        public async Task A_change_whose_reader_throws_fails_with_the_reason()
        {
            // Uses the compliance database from Sage300JobTests. The test expects reading id 8 to
            // throw, and that exception's message to come back as the error text under the
            // Unexpected Error code.
            using var db = Sage300JobTests.ComplianceDb();
            var cloud = new FakeCloud();
            cloud.Queue("vendor_misc_compl", "change", new { __key = new { Vendor_Misc_Compliance_Id = 8 }, Description = "x" });
            using var job = await Sage300Job.BuildAsync("sage300/ap/1 Action Processor", new { ApiConfig = new { VendorMiscCompliance = new { Enable_change = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var close = Assert.Single(cloud.ClosedActions).Body;
            Assert.Equal(("Failed", "Unexpected Error", "Vendor Misc Compliance not found: [8]"),
                ((string)close["status"], (string)close["resultData"]["Code"], (string)close["resultData"]["Errors"][0]["Text"]));
        }

        /// <summary>A change's custom fields update the record's custom-field row, or add one when it has none.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task A_change_writes_the_custom_fields_given_and_only_the_columns_named(bool hasCustomFieldRow)
        {
            using var db = EquipmentDb();
            // When true, E1 already has a Red row that the change must update; when false, a row
            // must be added. In both cases the table must end with a single E1 Blue row.
            if (hasCustomFieldRow)
                db.Row("EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS", "E1", "Red");

            // Description is a main-table column, while Color travels under __custom_fields and
            // belongs in the custom-field table.
            var close = await RunEqActionAsync(db, "change", new { __key = new { Equipment = "E1" }, Description = "Tower crane", __custom_fields = new { Color = "Blue" } });

            Assert.Equal("Successful", close["status"]);
            // Equipment_Type stays CR, which shows that only the columns named in the change are
            // written.
            Assert.Equal(new[] { new object[] { "E1", "Tower crane", "CR" } }, db.Query("SELECT * FROM EQM_MASTER__EQUIPMENT"));
            Assert.Equal(new[] { new object[] { "E1", "Blue" } }, db.Query("SELECT * FROM EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS"));
            // The close body's cacheChanges for eq/1/data/equipment carries the changed record,
            // with its custom fields nested under __custom_fields.
            Assert.Equal("Blue", (string)close["cacheChanges"]["eq/1/data/equipment"][0]["data"]["__custom_fields"]["Color"]);
        }

        [Fact]
        public async Task An_attachment_refused_by_its_collision_rule_leaves_the_file_and_the_links_alone()
        {
            using var db = new SageDb()
                .Table("JCM_MASTER__COMMITMENT", "Commitment*", "Commitment_File_Links").Row("JCM_MASTER__COMMITMENT", "C1", "old.pdf");
            // A file already exists at the persist path, so the Fail collision rule must refuse
            // the attachment.
            var path = Path.Combine(db.Folder, "c1.pdf");
            File.WriteAllText(path, "first");
            var cloud = new FakeCloud();
            // The fake cloud serves one byte at the download link, so the refusal cannot come from
            // a failed download.
            cloud.Files["http://files.test/f/1"] = new byte[] { 1 };
            cloud.Queue("commitments", "add_attachment", new { Commitment = "C1", FileDownloadLink = "http://files.test/f/1", PersistToFilePath = path, CollisionResolution = "Fail" });
            using var job = await Sage300Job.BuildAsync("sage300/jc/1 Action Processor", new { ApiConfig = new { Commitment = new { Enable_add_attachment = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            var close = Assert.Single(cloud.ClosedActions).Body;
            Assert.Equal("Failed", close["status"]);
            Assert.Equal($"File at {path} already exists and CollisionResolution is set to Fail", (string)close["resultData"]["Error"]);
            // The file keeps its first content and the link column still holds old.pdf, so neither
            // was touched.
            Assert.Equal("first", File.ReadAllText(path));
            Assert.Equal("old.pdf", db.Query("SELECT Commitment_File_Links FROM JCM_MASTER__COMMITMENT")[0][0]);
        }

        [Fact]
        public async Task A_job_cost_refresh_uploads_the_jobs_transactions_and_deletes_the_cached_ones_gone_from_sage()
        {
            // J1 has two rows, given in reverse Sequence order (2 then 1). J2 has one row that a
            // refresh for J1 must not upload.
            using var db = new SageDb()
                .Table("JCT_CURRENT__TRANSACTION", "Job", "Cost_Code", "Category", "Transaction_Type", "Run", "Sequence", "Description")
                .Row("JCT_CURRENT__TRANSACTION", "J1", "01", "L", "Cost", "1", "2", "b").Row("JCT_CURRENT__TRANSACTION", "J1", "01", "L", "Cost", "1", "1", "a")
                .Row("JCT_CURRENT__TRANSACTION", "J2", "01", "L", "Cost", "1", "1", "other job");
            var cloud = new FakeCloud();
            // The cache holds J1 sequence 1, which is still in Sage, and sequence 9, which is not.
            // Each natural key joins Job, Cost_Code, Category, Transaction_Type, Run and Sequence
            // with "__".
            cloud.CachedRecords.Add(new JObject { ["__naturalKey"] = "J1__01__L__Cost__1__1" });
            cloud.CachedRecords.Add(new JObject { ["__naturalKey"] = "J1__01__L__Cost__1__9" });
            // Delete detection is requested by the action itself, through
            // __EnableRefreshCacheDeleteDetection.
            cloud.Queue("jct_current_transact", "refresh_cache", new { Job = "J1", __EnableRefreshCacheDeleteDetection = true });
            using var job = await Sage300Job.BuildAsync("sage300/jc/1 Action Processor", new { ApiConfig = new { JctCurrentTransactions = new { Enable_refresh_cache = true } } }, cloud, db);

            await Sage300Job.RunAsync(job);

            // The refresh reads the cached records through the explorer endpoint, and the request
            // body must filter on job J1.
            var explorer = cloud.Requests.Single(r => r.Path.EndsWith("/cache_records"));
            Assert.Equal("/api/explorer/v1/cache_records", explorer.Path);
            Assert.Equal((42, 77, "J1"), ((int)JObject.Parse(explorer.Body)["subscriberId"], (int)JObject.Parse(explorer.Body)["dataObjectId"], (string)JObject.Parse(explorer.Body)["filters"][0]["Value"]));
            var syncs = cloud.CacheSyncs.ToList();
            Assert.All(syncs, s => Assert.Equal("/appnetwork/subscribers/acme/sage300/jc/1/data/jct_current_transact/cache/sync", s.Path));
            // The delete of sequence 9 comes first, keyed by its natural key and carrying no data.
            // Then come the upserts in Sequence order (a before b), carrying data and no key, even
            // though b was inserted first.
            Assert.Equal(new[] { "delete:natural/J1__01__L__Cost__1__9:", "upsert::a", "upsert::b" },
                syncs.SelectMany(s => s.Body).Select(o => $"{o["operation"]}:{o["key"]}:{o["data"]?["Description"]}"));
            var close = Assert.Single(cloud.ClosedActions).Body;
            // resultData reports two added, matching the two upserts, and one removed, matching
            // the one delete.
            Assert.Equal(("Successful", 2, 1), ((string)close["status"], (int)close["resultData"]["added"], (int)close["resultData"]["removed"]));
        }
    }
}
