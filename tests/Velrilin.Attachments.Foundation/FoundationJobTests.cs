/*
 * Runs the Foundation attachment jobs end to end against in-memory fakes. FakeFoundationDb serves
 * preset rows per model type and records reads and executed statements. FakeCloud records cache
 * syncs and requests and can hold queued actions. Most tests build a job by service name with a
 * configuration that enables one data object, run it, and check what reached the cloud and the
 * database. The first test instead checks that each job and its readers or handlers resolve from
 * the container, and that the database client connects to the server in the connection string it
 * is given.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dapper;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.Models;
using Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models;
using Xunit;
using Account = Velrilin.Attachments.Foundation.SystemInterface.gl.v1._Models.Account;
using JobCostClass = Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models.JobCostClass;
using Phase = Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models.Phase;
using SalesTax = Velrilin.Attachments.Foundation.SystemInterface.ap.v1._Models.SalesTax;
using SalesTaxRate = Velrilin.Attachments.Foundation.SystemInterface.ap.v1._Models.SalesTaxRate;

namespace PriviNia.Tests.FoundationAttachments
{
    public class FoundationJobTests
    {
        /// <summary>
        /// The cache sync paths of the built jobs start with this prefix, followed by the service
        /// code and the data object.
        /// </summary>
        private const string Subscriber = "/appnetwork/subscribers/acme/";

        [Fact]
        public async Task Each_job_resolves_from_the_container_with_its_readers_handlers_and_database_client()
        {
            // Only attributes declared on the type itself count, and types without one give null
            // and are dropped. The query is lazy, so it runs again each time it is enumerated
            // below.
            var names = FoundationJob.Part.GetTypes().Select(t => t.GetCustomAttributes(typeof(ServiceRunnerAttribute), false).Cast<ServiceRunnerAttribute>().SingleOrDefault()?.ServiceName).Where(n => n != null);
            Assert.Equal(new[] { "foundation/ap/1 Cache Writer", "foundation/gl/1 Cache Writer", "foundation/jc/1 Cache Writer", "foundation/po/1 Action Processor", "foundation/po/1 Cache Writer" }, names.OrderBy(n => n));

            foreach (var name in names)
            {
                // Port 1 on the local host with a two-second timeout: building and resolving need
                // no connection, and any real query fails quickly.
                using var job = await FoundationJob.BuildAsync(name, new { }, new FakeCloud(), connectionString: "Server=127.0.0.1,1;Connect Timeout=2;User ID=u;Password=p");
                var runner = job.Container.Resolve<IServiceRunner>();
                Assert.IsType(FoundationJob.RunnerType(name), runner);

                // Runners without a ReaderObjects or QueuedActionHandlers property get an empty
                // list instead.
                var readers = runner.GetType().GetProperty("ReaderObjects")?.GetValue(runner) as IEnumerable<CacheDataReaderInfo> ?? new CacheDataReaderInfo[0];
                // Each reader gets a child scope with its own registrations added, and its
                // resolver must return an instance from that scope.
                foreach (var reader in readers)
                    using (var scope = job.Container.BeginLifetimeScope(reader.ContainerBuilding))
                        Assert.NotNull(reader.InstanceResolver(scope));

                var handlers = runner.GetType().GetProperty("QueuedActionHandlers")?.GetValue(runner) as IEnumerable<QueuedActionHandlerInfo> ?? new QueuedActionHandlerInfo[0];
                foreach (var handler in handlers)
                    using (var scope = job.Container.BeginLifetimeScope(c => c.RegisterType(handler.HandlerType)))
                        Assert.NotNull(scope.Resolve(handler.HandlerType));
                // Exclusive or: each job must have readers or action handlers, never both and
                // never neither.
                Assert.True(readers.Any() ^ handlers.Any());
            }

            // The client that the startup builds from the system configuration goes to that server.
            using var glJob = await FoundationJob.BuildAsync("foundation/gl/1 Cache Writer", new { }, new FakeCloud(), connectionString: "Server=127.0.0.1,1;Connect Timeout=2;User ID=u;Password=p");
            var client = glJob.Container.Resolve<IFoundationClient>();
            Assert.IsType<FoundationClient>(client);
            // The query fails with a SqlException, which shows that the client tried to open a
            // connection to the configured server.
            await Assert.ThrowsAsync<SqlException>(() => client.GetDataWithTrimmedStringsAsync<Account>("SELECT 1"));
        }

        [Fact]
        public async Task Gl_cache_writer_uploads_new_and_changed_accounts_only()
        {
            var db = new FakeFoundationDb();
            db.Rows[typeof(Account)] = new object[] { new Account { row_unique_id = 11, company_no = 1, description = "Cash" }, new Account { row_unique_id = 12, company_no = 1, description = "Bank" } };
            var cloud = new FakeCloud();
            using var job = await FoundationJob.BuildAsync("foundation/gl/1 Cache Writer", new { CacheWriterServiceConfig = new { Accounts = new { Enable = true } } }, cloud, db);

            // The second run sees unchanged rows. Account 12 is then changed in place inside the
            // fake's array, so the third run finds exactly one changed row.
            await FoundationJob.RunAsync(job);
            await FoundationJob.RunAsync(job);
            ((Account)db.Rows[typeof(Account)][1]).description = "Savings";
            await FoundationJob.RunAsync(job);

            // The first read selects from accounts without taking locks.
            Assert.Contains("FROM [accounts] WITH (NOLOCK)", db.Reads[0].Sql);
            var syncs = cloud.CacheSyncs.ToList();
            Assert.All(syncs, s => Assert.Equal(Subscriber + "foundation/gl/1/data/accounts/cache/sync", s.Path));
            // The three runs give three upserts in all: both accounts on the first run, none on
            // the second, and only account 12 with its new description on the third.
            Assert.Equal(new[] { "upsert:11:Cash", "upsert:12:Bank", "upsert:12:Savings" },
                syncs.SelectMany(s => s.Body).Select(o => $"{o["operation"]}:{o["data"]["row_unique_id"]}:{o["data"]["description"]}"));
        }

        [Fact]
        public async Task Po_cache_writer_uploads_pending_pos_with_their_item_details()
        {
            var db = new FakeFoundationDb();
            db.Rows[typeof(PendingPo)] = new object[] { new PendingPo { company_no = 1, po_no = "P1", row_unique_id = 5 }, new PendingPo { company_no = 1, po_no = "P2", row_unique_id = 6 } };
            db.Rows[typeof(ItemDetail)] = new object[] { new ItemDetail { company_no = 1, po_no = "P1", item_no = "A" }, new ItemDetail { company_no = 1, po_no = "P1", item_no = "B" } };
            var cloud = new FakeCloud();

            using var job = await FoundationJob.BuildAsync("foundation/po/1 Cache Writer", new { CacheWriterServiceConfig = new { PendingPos = new { Enable = true } } }, cloud, db);
            await FoundationJob.RunAsync(job);

            var sync = Assert.Single(cloud.CacheSyncs);
            Assert.Equal(Subscriber + "foundation/po/1/data/pending_pos/cache/sync", sync.Path);
            // P1's two item details are nested under __itemDetails without po_no, which the parent
            // record already carries.
            var details = (JArray)sync.Body[0]["data"]["__itemDetails"];
            Assert.Equal(new[] { "A", "B" }, details.Select(d => (string)d["item_no"]));
            Assert.All(details, d => Assert.Null(d["po_no"]));
            // P2 has no item details, and its record carries no __itemDetails key.
            Assert.Null(sync.Body[1]["data"]["__itemDetails"]);
        }

        [Fact]
        public async Task Ap_cache_writer_uploads_sales_taxes_with_their_rates()
        {
            var db = new FakeFoundationDb();
            db.Rows[typeof(SalesTax)] = new object[] { new SalesTax { company_no = 1, tax_no = "T1", row_unique_id = 9 } };
            db.Rows[typeof(SalesTaxRate)] = new object[] { new SalesTaxRate { company_no = 1, tax_no = "T1", state_percent = 6.5m } };
            var cloud = new FakeCloud();

            using var job = await FoundationJob.BuildAsync("foundation/ap/1 Cache Writer", new { CacheWriterServiceConfig = new { SalesTaxes = new { Enable = true } } }, cloud, db);
            await FoundationJob.RunAsync(job);

            var sync = Assert.Single(cloud.CacheSyncs);
            Assert.Equal(Subscriber + "foundation/ap/1/data/sales_taxes/cache/sync", sync.Path);
            // The one rate of T1 is nested under _rates with its tax_no left out.
            var rate = (JObject)sync.Body[0]["data"]["_rates"].Single();
            Assert.Equal(6.5m, (decimal)rate["state_percent"]);
            Assert.Null(rate["tax_no"]);
        }

        [Fact]
        public async Task Jc_cache_writer_uploads_phases_with_their_user_defined_fields()
        {
            var db = new FakeFoundationDb();
            db.Rows[typeof(Phase)] = new object[] { new Phase { company_no = 1, phase_no = "01", row_unique_id = 4 }, new Phase { company_no = 1, phase_no = "02", row_unique_id = 5 } };
            db.Rows[typeof(UserDefinedFields)] = new object[]
            {
                new UserDefinedFields { row_unique_id = 4, new_col_name = "x", new_col_value = "A" },
                new UserDefinedFields { row_unique_id = 4, new_col_name = "y", new_col_value = null }
            };
            var cloud = new FakeCloud();

            using var job = await FoundationJob.BuildAsync("foundation/jc/1 Cache Writer", new { CacheWriterServiceConfig = new { Phases = new { Enable = true } } }, cloud, db);
            await FoundationJob.RunAsync(job);

            // The second read asks for the user-defined fields of the phases table.
            Assert.Equal("phases", JObject.FromObject(db.Reads[1].Params)["table_name"]);
            var sync = Assert.Single(cloud.CacheSyncs);
            Assert.Equal(Subscriber + "foundation/jc/1/data/phases/cache/sync", sync.Path);
            // Row 4's fields become one object keyed by column name, and its null value is kept as
            // a JSON null; phase 5 gets no __custom_fields key.
            Assert.True(JToken.DeepEquals(new JObject { ["x"] = "A", ["y"] = null }, sync.Body[0]["data"]["__custom_fields"]));
            Assert.Null(sync.Body[1]["data"]["__custom_fields"]);
        }

        [Fact]
        public async Task Jc_cache_writer_uploads_a_budget_with_no_cost_to_complete_estimate_as_null()
        {
            // The budget rows as the client's Dapper read gives them, here from a SQLite job_budgets over ODBC.
            var file = Path.Combine(Path.GetTempPath(), "foundation_budgets_" + Guid.NewGuid().ToString("N") + ".db");
            var db = new FakeFoundationDb();
            try
            {
                // This needs an ODBC driver registered as SQLite3. The using block closes the
                // connection before finally deletes the file.
                using (var connection = new OdbcConnection($"Driver=SQLite3;Database={file}"))
                {
                    connection.Execute("CREATE TABLE job_budgets (row_unique_id INTEGER, company_no INTEGER, job_no TEXT, orig_est_dollars NUMERIC, orig_est_cost_to_comp NUMERIC)");
                    connection.Execute("INSERT INTO job_budgets VALUES (7, 1, 'J1', 2.5, NULL), (8, 1, 'J2', 3, 4.25)");
                    db.Rows[typeof(JobCostClass)] = connection.Query<JobCostClass>("SELECT * FROM job_budgets ORDER BY row_unique_id").Cast<object>().ToArray();
                }
            }
            finally
            {
                File.Delete(file);
            }
            var cloud = new FakeCloud();

            using var job = await FoundationJob.BuildAsync("foundation/jc/1 Cache Writer", new { CacheWriterServiceConfig = new { JobCostClasses = new { Enable = true } } }, cloud, db);
            await FoundationJob.RunAsync(job);

            var sync = Assert.Single(cloud.CacheSyncs);
            Assert.Equal(Subscriber + "foundation/jc/1/data/job_cost_classes/cache/sync", sync.Path);
            // A null decimal prints as nothing, so 'J1:2.5:' shows the missing estimate, while 3
            // prints without decimals.
            Assert.Equal(new[] { "J1:2.5:", "J2:3:4.25" }, sync.Body.Select(o => $"{o["data"]["job_no"]}:{(decimal?)o["data"]["orig_est_dollars"]}:{(decimal?)o["data"]["orig_est_cost_to_comp"]}"));
            // The missing estimate is sent as an explicit JSON null, not left out.
            Assert.Equal(JTokenType.Null, sync.Body[0]["data"]["orig_est_cost_to_comp"].Type);
        }

        [Fact]
        public async Task Po_action_processor_inserts_a_queued_pending_po_and_closes_the_action_with_the_stored_order()
        {
            var db = new FakeFoundationDb();
            db.Rows[typeof(PendingPo)] = new object[] { new PendingPo { company_no = 1, po_no = "P1", row_unique_id = 77 } };
            db.Rows[typeof(ItemDetail)] = new object[] { new ItemDetail { company_no = 1, po_no = "P1", item_no = "A" } };
            var actionId = Guid.NewGuid();
            // One queued add action for pending_pos, whose data holds amount 10.5 and the two item
            // details A and B.
            var cloud = new FakeCloud
            {
                QueuedActions = JObject.FromObject(new
                {
                    Data = new[] { new { Id = actionId, DataObjectCode = "pending_pos", ActionCode = "add", Status = "Queued",
                        Data = new { company_no = 1, po_no = "P1", amount = 10.5, __itemDetails = new[] { new { item_no = "A", quantity = 2 }, new { item_no = "B", quantity = 1 } } } } }
                })
            };
            using var job = await FoundationJob.BuildAsync("foundation/po/1 Action Processor", new { ActionsServiceConfig = new { PendingPo = new { Enable_Add_PendingPo = true } } }, cloud, db);

            await FoundationJob.RunAsync(job);

            // The first cloud request fetches the queued actions for the job's organization.
            Assert.Equal($"/appnetwork/subscribers/{job.Service.Organization.Id}/foundation/po/1/actions/queued", cloud.Requests[0].Path);
            // The header insert runs first with the action's amount. One item detail insert
            // follows for each detail in the action, A and then B.
            Assert.Contains("INSERT INTO pending_po_sync_header", db.Executed[0].QueryStr);
            Assert.Equal(10.5m, ((PendingPoInput)db.Executed[0].Params).amount);
            Assert.Equal(new[] { "A", "B" }, db.Executed.Skip(1).Select(q => ((ItemDetailInput)q.Params).item_no));
            Assert.All(db.Executed.Skip(1), q => Assert.Contains("INSERT INTO pending_po_sync_item_detail", q.QueryStr));

            var close = cloud.Requests.Single(r => r.Method == "PUT");
            Assert.Equal($"/appnetwork/actions/{actionId}", close.Path);
            var body = JObject.Parse(close.Body);
            Assert.Equal("Successful", body["status"]);
            // The result data is the stored order as the fake database returns it, row 77, not the
            // action's own data.
            Assert.True(JToken.DeepEquals(JObject.FromObject(new { row_unique_id = 77, company_no = 1, po_no = "P1" }), body["resultData"]));
            var change = body["cacheChanges"]["po/1/data/pending_pos"].Single();
            Assert.Equal(("upsert", "row_unique_id/77"), ((string)change["operation"], (string)change["key"]));
            // The cache change lists only item A, the one detail the fake database holds, even
            // though the action sent A and B.
            Assert.Equal("A", change["data"]["__itemDetails"].Single()["item_no"]);
        }
    }
}
