/*
 * Runs the Sage 100 jobs end to end through Sage100Job. Each test builds a job from a service
 * name, a config and a FakeCloud, runs it once with RunAsync, and then inspects what the cloud
 * closed or synced, the job log's errors, and any rows SageRows reads back. Actions are queued on
 * the cloud before the run, in the order the processor is expected to take them. Where the company
 * database can't be reached, the tests pin down whether each processor fails the action, leaves it
 * unclosed, or only logs the SqlException. The AP test instead registers FakeInvoicesWriter and
 * FakeEntityValidator through the replace callback, so the write and the lookups need no database.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add;
using Velrilin.Attachments.Sage100.Validation;
using Xunit;

namespace PriviNia.Tests.Sage100Attachments
{
    /// <summary>The invoice writer's side of the company database: takes the invoice, answers with the stored header.</summary>
    public class FakeInvoicesWriter : IInvoicesDataWriter
    {
        /// <summary>
        /// Keeps every invoice handed to CreateInvoice, in call order, so a test can see which
        /// invoices got past validation to the write.
        /// </summary>
        public List<AddInvoiceActionRequest> Created { get; } = new List<AddInvoiceActionRequest>();
        /// <summary>
        /// Throws on any call, so a handler that fetched the header here instead of using
        /// CreateInvoice's result would fail the test.
        /// </summary>
        public JObject GetInvoiceHeader(string idNum) => throw new System.NotSupportedException();
        public DataWriterResult CreateInvoice(AddInvoiceActionRequest invoice)
        {
            Created.Add(invoice);
            // Answers with a fixed idnum, the request's own invoice_num and no errors. The AP test
            // expects that idnum as the closed action's resultData id and that invoice_num in its
            // cache change.
            return new DataWriterResult { ResultObject = new JObject { ["idnum"] = "A1B2", ["invoice_num"] = invoice.invoice_num }, Errors = new List<string>() };
        }
    }

    /// <summary>
    /// Each test creates its own FakeCloud and disposes its job through using, so queued and closed
    /// actions never carry over between tests.
    /// </summary>
    public class Sage100JobTests
    {
        [Fact]
        public async Task Each_job_resolves_from_the_container_with_its_readers_and_handlers()
        {
            var names = Sage100Job.ServiceNames.Where(n => !n.StartsWith("<TODO")).ToList();
            // The expected names are sorted, but names keeps the ServiceNames order, so this also
            // requires ServiceNames to list these services in that sorted order.
            Assert.Equal(new[]
            {
                "sage100/ap/2 Action Processor", "sage100/ap/2 Cache Writer", "Sage100 Cache Writer",
                "sage100/ar/2 Action Processor", "sage100/ar/2 Cache Writer", "sage100/dm/2 Action Processor", "sage100/dm/2 Cache Writer",
                "sage100/em/2 Action Processor", "sage100/em/2 Cache Writer", "sage100/pm/2 Action Processor", "sage100/pm/2 Cache Writer",
                "sage100/pr/2 Action Processor", "sage100/pr/2 Cache Writer"
            }.OrderBy(n => n), names);

            foreach (var name in names)
            {
                // An empty config enables no object, so this loop checks only how each service is
                // wired in the container, not what it does when run.
                using (var job = await Sage100Job.BuildAsync(name, new { }, new FakeCloud()))
                {
                    var runner = job.Container.Resolve<IServiceRunner>();
                    // RunnerType maps the service name to the runner class the container must
                    // produce for it.
                    Assert.IsType(Sage100Job.RunnerType(name), runner);

                    // Member reads the runner's ReaderObjects by name; a null result counts as no
                    // readers instead of failing the cast.
                    var readers = ((System.Collections.IEnumerable)Sage100Job.Member(runner, "ReaderObjects") ?? new object[0]).Cast<object>().ToList();
                    foreach (var reader in readers)
                    {
                        var info = reader as CacheDataReaderInfo;
                        // A reader is either a CacheDataReaderInfo, which registers its own
                        // services through ContainerBuilding and builds itself through
                        // InstanceResolver, or a CacheHandlerInfo, whose HandlerType is registered
                        // and resolved directly.
                        var handlerType = (reader as CacheHandlerInfo)?.HandlerType;
                        // Each reader gets its own child scope, so registrations made for one
                        // reader can't satisfy another's dependencies or leak into the job's
                        // container.
                        using (var scope = job.Container.BeginLifetimeScope(c => { if (info != null) info.ContainerBuilding(c); else c.RegisterType(handlerType); }))
                            Assert.NotNull(info != null ? info.InstanceResolver(scope) : scope.Resolve(handlerType));
                    }

                    var handlers = ((IEnumerable<QueuedActionHandlerInfo>)Sage100Job.Member(runner, "QueuedActionHandlers") ?? new QueuedActionHandlerInfo[0]).ToList();
                    // Each handler type is registered only in its child scope, so resolving it
                    // shows that every one of its constructor dependencies is already in the job's
                    // container.
                    foreach (var handler in handlers)
                        using (var scope = job.Container.BeginLifetimeScope(c => c.RegisterType(handler.HandlerType)))
                            Assert.NotNull(scope.Resolve(handler.HandlerType));
                    // Exclusive or: a runner must have readers or queued action handlers, never
                    // both and never neither, which separates the cache writers from the action
                    // processors. The service name is the failure message.
                    Assert.True(readers.Any() ^ handlers.Any(), name);
                }
            }
        }

        [Fact]
        public async Task Pr_action_processor_adds_the_daily_payroll_through_mbxml_then_reads_it_back_from_the_company_database()
        {
            var cloud = new FakeCloud();
            // One daily payroll entry, carrying the fields that the row assertions below check
            // column by column.
            cloud.Queue("sage100/pr/2/daily_payrolls/add", JObject.Parse(
                "{ date: '2031-01-06', employee: 12, job: 7, pay_type: 1, hours: '8', comp_code: 5, notes: 'framing' }"));
            using (var job = await Sage100Job.BuildAsync("sage100/pr/2 Action Processor", new { ApiConfig = new { DailyPayrolls = new { Enable_add = true } } }, cloud))
            {
                await Sage100Job.RunAsync(job);

                // MBXML took the entry; reading the stored row back needs SQL Server, which is absent here.
                var row = Assert.Single(Sage100Job.SageRows("SELECT * FROM DailyPayroll WHERE WorkDate = '2031-01-06'"));
                // Input and column are paired by position: employee 12 to EmployeeRef, job 7 to
                // JobRef, pay_type 1 to PayType, hours 8 to Duration, comp_code 5 to
                // WorkersCompCodeRef, and notes to Memo. LineID 1 marks the first line and comes
                // from no input field.
                Assert.Equal(new[] { "1", "12", "7", "1", "8", "5", "framing" },
                    new[] { "LineID", "EmployeeRef", "JobRef", "PayType", "Duration", "WorkersCompCodeRef", "Memo" }.Select(c => row[c]));
                // Exactly one error is logged, a SqlException, and nothing is closed: once the
                // read-back fails, the action is marked neither successful nor failed, even though
                // the row was stored.
                Assert.IsAssignableFrom<SqlException>(Assert.Single(job.Log.Errors).Exception);
                Assert.Empty(cloud.Closed);
            }
        }

        /// <summary>
        /// The same entry is sent once as add and once wrapped as a one-item add_many batch under
        /// items[].data; both must end the same way.
        /// </summary>
        [Theory]
        [InlineData("sage100/pr/2/daily_payrolls/add", "{ date: '2031-01-07', employee: 12, pay_type: 1 }")]
        [InlineData("sage100/pr/2/daily_payrolls/add_many", "{ items: [ { data: { date: '2031-01-07', employee: 12, pay_type: 1 } } ] }")]
        public async Task Pr_action_processor_fails_the_action_with_the_status_that_mbxml_rejects_it_with(string action, string input)
        {
            var cloud = new FakeCloud();
            cloud.Queue(action, JObject.Parse(input));
            // Without a company (Initial Catalog) the MBXML session is refused.
            using (var job = await Sage100Job.BuildAsync("sage100/pr/2 Action Processor", new { ApiConfig = new { DailyPayrolls = new { Enable_add = true, Enable_add_many = true } } },
                cloud, "Data Source=" + Sage100Job.DataSource + ";User ID=api;Password=pw"))
            {
                await Sage100Job.RunAsync(job);

                // A one-item add_many still closes exactly one action.
                var closed = Assert.Single(cloud.Closed);
                Assert.Equal("Failed", closed["status"]);
                // The rejection text reaches the caller unchanged under resultData.Errors[0].Text.
                Assert.Equal("Company and User are required.", closed["resultData"]["Errors"][0]["Text"]);
                // A refused session writes nothing to DailyPayroll.
                Assert.Empty(Sage100Job.SageRows("SELECT * FROM DailyPayroll WHERE WorkDate = '2031-01-07'"));
            }
        }

        /// <summary>
        /// enabledReaders counts the objects switched on in each config, so AP has five: invoices,
        /// purchase_order_types, purchase_orders, vendor_types and vendors. The Sage100 Cache
        /// Writer is switched by UploadObject in JobConfig, VendorConfig and ApInvoiceConfig
        /// instead of by ApiConfig Enable flags.
        /// </summary>
        [Theory]
        [InlineData("sage100/ap/2 Cache Writer", "{ ApiConfig: { invoices: { Enable: true }, purchase_order_types: { Enable: true }, purchase_orders: { Enable: true }, vendor_types: { Enable: true }, vendors: { Enable: true } } }", 5)]
        [InlineData("sage100/pr/2 Cache Writer", "{ ApiConfig: { Employees: { Enable: true }, DailyPayrolls: { Enable: true }, EmployeePosition: { Enable: true }, PayGroups: { Enable: true } } }", 4)]
        [InlineData("sage100/em/2 Cache Writer", "{ ApiConfig: { Equipment: { Enable: true }, EquipmentTypes: { Enable: true } } }", 2)]
        [InlineData("sage100/pm/2 Cache Writer", "{ ApiConfig: { CostCodes: { Enable: true }, ChangeOrders: { Enable: true }, Budgets: { Enable: true }, CostTypes: { Enable: true }, Subcontracts: { Enable: true } } }", 5)]
        [InlineData("sage100/ar/2 Cache Writer", "{ ApiConfig: { Jobs: { Enable: true }, JobTypes: { Enable: true }, Clients: { Enable: true }, ClientTypes: { Enable: true } } }", 4)]
        [InlineData("sage100/dm/2 Cache Writer", "{ ApiConfig: { attachments: { Enable: true } } }", 1)]
        [InlineData("Sage100 Cache Writer", "{ JobConfig: { UploadObject: true }, VendorConfig: { UploadObject: true }, ApInvoiceConfig: { UploadObject: true } }", 3)]
        public async Task Cache_writer_reads_each_enabled_object_from_the_company_database(string service, string config, int enabledReaders)
        {
            var cloud = new FakeCloud();
            // The config is parsed JSON here, where other tests pass anonymous objects; BuildAsync
            // takes both.
            using (var job = await Sage100Job.BuildAsync(service, JObject.Parse(config), cloud))
            {
                await Sage100Job.RunAsync(job);

                // Each enabled reader opened the company database (absent here) and was logged; the others did not run.
                var errors = job.Log.Errors.ToList();
                // One error per enabled reader, and none from a disabled object: em enables
                // Equipment and EquipmentTypes, so exactly two.
                Assert.Equal(enabledReaders, errors.Count);
                Assert.All(errors, e => Assert.IsAssignableFrom<SqlException>(e.Exception));
                // With every reader failing, no cache sync reaches the cloud.
                Assert.Empty(cloud.CacheSyncs);
            }
        }

        /// <summary>
        /// AP invoice add_v2 and DM attachment add close the action as failed when the database
        /// can't be opened, unlike the processors in the next theory.
        /// </summary>
        [Theory]
        [InlineData("sage100/ap/2 Action Processor", "sage100/ap/2/invoices/add_v2", "{ ApiConfig: { Invoices: { Enable_add_v2: true } } }",
            "{ invoice_num: 'INV-77', ap_reference: { vendor_id: 3 }, invoice_date: '2031-02-01', type: 1, status: 1 }")]
        [InlineData("sage100/dm/2 Action Processor", "sage100/dm/2/attachments/add", "{ ApiConfig: { attachments: { Enable_add: true } } }",
            "{ attachment_owners_table: 'acpinv', attachment_owners_record_id: '9', detail: { file_name_or_url: 'scan.pdf', read_only: 'false' }, file_bytes_url: 'http://127.0.0.1:1/scan' }")]
        public async Task Action_processor_fails_the_action_when_the_company_database_cannot_be_opened(string service, string action, string config, string input)
        {
            var cloud = new FakeCloud();
            cloud.Queue(action, JObject.Parse(input));
            using (var job = await Sage100Job.BuildAsync(service, JObject.Parse(config), cloud))
            {
                await Sage100Job.RunAsync(job);

                // The handler checks the company database before it sends or writes anything.
                var closed = Assert.Single(cloud.Closed);
                Assert.Equal("Failed", closed["status"]);
                // This is checked for both rows, so neither processor may have left an APInvoice
                // row.
                Assert.Empty(Sage100Job.SageRows("SELECT * FROM APInvoice"));
            }
        }

        /// <summary>
        /// EM equipment add, PM change order add and AR client add log the SqlException and leave
        /// the action unclosed instead of failing it.
        /// </summary>
        [Theory]
        [InlineData("sage100/em/2 Action Processor", "sage100/em/2/equipment/add", "{ ApiConfig: { Equipment: { Enable_add: true } } }", "{ description: 'Loader' }")]
        [InlineData("sage100/pm/2 Action Processor", "sage100/pm/2/change_orders/add", "{ ApiConfig: { ChangeOrders: { Enable_add: true } } }", "{ change_order_number: 'CO-1', job_ref: 7 }")]
        [InlineData("sage100/ar/2 Action Processor", "sage100/ar/2/clients/add", "{ ApiConfig: { Clients: { Enable_add: true } } }", "{ Short_Name: 'ACME', Client_Name: 'Acme Ltd' }")]
        public async Task Action_processor_leaves_the_action_queued_when_the_company_database_cannot_be_opened(string service, string action, string config, string input)
        {
            var cloud = new FakeCloud();
            cloud.Queue(action, JObject.Parse(input));
            using (var job = await Sage100Job.BuildAsync(service, JObject.Parse(config), cloud))
            {
                await Sage100Job.RunAsync(job);

                // A single logged SqlException and an empty Closed list together show the action
                // was left as it was.
                Assert.IsAssignableFrom<SqlException>(Assert.Single(job.Log.Errors).Exception);
                Assert.Empty(cloud.Closed);
            }
        }

        [Fact]
        public async Task Ap_action_processor_writes_a_valid_invoice_and_rejects_an_invalid_one_with_its_rule_messages()
        {
            var cloud = new FakeCloud();
            // Queued first, so it is processed and closed first; it passes every rule.
            cloud.Queue("sage100/ap/2/invoices/add", JObject.Parse(Sage100RulesTests.ValidInvoice));
            // Same shape but without description or line_items, so validation rejects it before
            // the writer is called.
            cloud.Queue("sage100/ap/2/invoices/add", JObject.Parse("{ invoice_num: 'INV-2', ap_reference: { vendor_id: 3 }, invoice_date: '2031-02-01', status: 1, type: 1 }"));
            var writer = new FakeInvoicesWriter();
            using (var job = await Sage100Job.BuildAsync("sage100/ap/2 Action Processor", new { ApiConfig = new { Invoices = new { Enable_add = true } } }, cloud,
                replace: b => { b.RegisterInstance(writer).As<IInvoicesDataWriter>(); b.RegisterInstance(new FakeEntityValidator()).As<IEntityValidator>(); }))
            {
                await Sage100Job.RunAsync(job);

                // Only INV-1 reached the writer; the invalid invoice was never passed to
                // CreateInvoice.
                Assert.Equal("INV-1", Assert.Single(writer.Created).invoice_num);
                var closed = cloud.Closed.ToList();
                // Actions close in queue order: the valid invoice first, then the rejected one.
                Assert.Equal(new[] { "Successful", "Failed" }, closed.Select(c => (string)c["status"]));
                Assert.Equal("A1B2", closed[0]["resultData"]["id"]);
                // The successful action carries an upsert of the stored invoice under the
                // ap/2/data/invoices cache key, with the writer's invoice_num.
                Assert.Equal("upsert", closed[0]["cacheChanges"]["ap/2/data/invoices"][0]["operation"]);
                Assert.Equal("INV-1", closed[0]["cacheChanges"]["ap/2/data/invoices"][0]["data"]["invoice_num"]);
                // Each rule failure is rendered as Property, Input Value and Message; the input
                // value is empty for both absent fields, hence the double space.
                Assert.Equal(new[] { "Property: description Input Value:  Message: Please enter a value.", "Property: line_items Input Value:  Message: At least one line_item is required." },
                    closed[1]["resultData"]["errors"].Select(e => (string)e));
            }
        }
    }
}
