/*
 * Tests the Spectrum attachment jobs that SpectrumJob builds with a FakeCloud, plus a FakeHttp or
 * FakeDataExchange to answer calls to Spectrum. One test resolves every service runner and each of
 * its readers or handlers from the job's container. The others drive the AP cache writer over
 * several runs with an in-memory reader, the AP action processor's invoice posting and error
 * reporting, the routing of invoice image downloads, and the JC action processor's call to the
 * data exchange service.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Xunit;

namespace PriviNia.Tests.SpectrumAttachments
{
    public class SpectrumJobTests
    {
        [Fact]
        public async Task Each_job_resolves_from_its_container_with_every_reader_and_handler()
        {
            // The service list must hold 49 names, with no duplicates.
            var names = SpectrumJob.ServiceNames.ToList();
            Assert.Equal(49, names.Count);
            Assert.Equal(names.Count, names.Distinct().Count());

            var failures = new List<string>();
            foreach (var name in names)
            {
                using var job = await SpectrumJob.BuildAsync(name, new { }, SpectrumJob.SystemConfig(), new FakeCloud());
                var runner = job.Container.Resolve<IServiceRunner>();
                // The resolved runner must be exactly the type that SpectrumJob maps this name to.
                Assert.IsType(SpectrumJob.RunnerType(name), runner);

                // Reflection reads ReaderObjects and QueuedActionHandlers, so one loop covers both
                // cache writers and action processors. A runner that lacks the property yields an
                // empty list.
                var readers = runner.GetType().GetProperty("ReaderObjects")?.GetValue(runner) as IEnumerable<CacheDataReaderInfo> ?? new CacheDataReaderInfo[0];
                foreach (var reader in readers)
                    try
                    {
                        // Each reader is resolved in a child scope configured by its own
                        // ContainerBuilding, which supplies the registrations its InstanceResolver
                        // needs.
                        using (var scope = job.Container.BeginLifetimeScope(reader.ContainerBuilding))
                            Assert.NotNull(reader.InstanceResolver(scope));
                    }
                    catch (Exception e) { failures.Add($"{name} {reader.DataObjectPointer}: {e.GetBaseException().Message}"); }

                // Failures are collected rather than thrown, so one run reports every broken
                // reader or handler. GetBaseException unwraps Autofac's resolution wrappers down
                // to the root message.
                var handlers = runner.GetType().GetProperty("QueuedActionHandlers")?.GetValue(runner) as IEnumerable<QueuedActionHandlerInfo> ?? new QueuedActionHandlerInfo[0];
                foreach (var handler in handlers)
                    try
                    {
                        // The handler type is registered in a child scope, so its constructor
                        // dependencies are resolved from the job's container.
                        using (var scope = job.Container.BeginLifetimeScope(c => c.RegisterType(handler.HandlerType)))
                            Assert.NotNull(scope.Resolve(handler.HandlerType));
                    }
                    catch (Exception e) { failures.Add($"{name} {handler.HandlerType.Name}: {e.GetBaseException().Message}"); }
                // The exclusive-or requires each runner to have readers or handlers, but not both
                // and not neither.
                Assert.True(readers.Any() ^ handlers.Any(), name);
            }
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }
        /// <summary>The rows the company database would give a reader.</summary>
        private class RowsReader : PriviNia.Core.Partners.IDataReader
        {
            private readonly JObject[] _rows;
            public RowsReader(params JObject[] rows) => _rows = rows;
            /// <summary>
            /// Each call returns deep clones. Edits the runner makes to the returned rows therefore
            /// leave _rows alone, while the test's own edits to _rows show up on the next call.
            /// </summary>
            public Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken) => Task.FromResult(_rows.Select(r => (object)r.DeepClone()));
        }

        /// <summary>
        /// Every vendor built here belongs to company AB.
        /// </summary>
        private static JObject Vendor(string code, string name) => new JObject { ["Company_Code"] = "AB", ["Vendor_Code"] = code, ["Vendor_Name"] = name };

        [Fact]
        public async Task Ap_cache_writer_uploads_new_and_changed_vendors_keyed_by_company_and_vendor()
        {
            var cloud = new FakeCloud();
            using var job = await SpectrumJob.BuildAsync("spectrum/ap/1 Cache Writer", new { ApiConfig = new { VendorsConfig = new { Enable = true } } }, SpectrumJob.SystemConfig(), cloud);
            // The runner is cast to the concrete cache writer so that its ReaderObjects list can
            // be replaced.
            var runner = (CacheWriterServiceWithDiffySupportV2<Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.ApCacheWriterConfig, Velrilin.Attachments.Spectrum.ConfigModels.SpectrumSystemConfig>)job.Container.Resolve<IServiceRunner>();
            // Only vendors is enabled, so exactly one reader has UploadObject set.
            var vendors = runner.ReaderObjects.Single(r => r.Config.UploadObject);
            Assert.Equal("spectrum/ap/1/vendors", vendors.DataObjectPointer.ToString());

            // The part's reader goes to the company's database (no server answers here).
            using (var scope = job.Container.BeginLifetimeScope(vendors.ContainerBuilding))
                await Assert.ThrowsAsync<SqlException>(async () => (await ((PriviNia.Core.Partners.IDataReader)vendors.InstanceResolver(scope)).GetDataAsync(CancellationToken.None)).ToList());

            var rows = new[] { Vendor("V1", "Acme"), Vendor("V2", "Bolt") };
            // Swaps in a RowsReader over rows, keeping the original pointer, config, container
            // building and diff flags, so the runner's own pipeline runs on known data.
            runner.ReaderObjects[runner.ReaderObjects.IndexOf(vendors)] = new CacheDataReaderInfo(_ => new RowsReader(rows), vendors.DataObjectPointer, vendors.Config, vendors.ContainerBuilding, vendors.UseDiffyLogic, vendors.DisableDeletes);
            // The runner's local SQLite store is pointed at the job's folder, and the finally
            // clears the variable so that later tests do not inherit it.
            Environment.SetEnvironmentVariable("SqliteDbLocation", job.DbFolder);
            try
            {
                // The first run uploads both vendors and the second, with nothing changed, uploads
                // nothing. The third, after V2 is renamed, uploads only V2, which gives the three
                // upserts expected below.
                await runner.RunAsync();
                await runner.RunAsync();
                rows[1]["Vendor_Name"] = "Bolt & Nut";
                await runner.RunAsync();
            }
            finally { Environment.SetEnvironmentVariable("SqliteDbLocation", null); }

            var syncs = cloud.CacheSyncs.ToList();
            Assert.All(syncs, s => Assert.Equal("/appnetwork/subscribers/acme/spectrum/ap/1/data/vendors/cache/sync", s.Path));
            Assert.Equal(new[] { "upsert V1 Acme", "upsert V2 Bolt", "upsert V2 Bolt & Nut" },
                syncs.SelectMany(s => s.Body).Select(o => $"{o["operation"]} {o["data"]["Vendor_Code"]} {o["data"]["Vendor_Name"]}"));
        }

        private static JObject Invoice(string vendor, string number) => new JObject { ["Vendor_Code"] = vendor, ["Invoice_Number"] = number, ["Invoice_Type_Code"] = "I", ["Invoice_Date"] = "2024-03-05" };

        [Fact]
        public async Task Ap_action_processor_posts_queued_invoices_to_the_spectrum_api_and_closes_each_action()
        {
            var cloud = new FakeCloud();
            // The first action carries two invoices whose numbers start with R, and the second
            // carries one, OK-1.
            cloud.Queued.Add(new JObject { ["Id"] = Guid.NewGuid(), ["DataObjectCode"] = "unposted_invoices", ["ActionCode"] = "add_many", ["Status"] = "Queued",
                ["Data"] = new JObject { ["Company_Code"] = "AB", ["APInvoices"] = new JArray(Invoice("V1", "R-1"), Invoice("V2", "R-2")) } });
            cloud.Queued.Add(new JObject { ["Id"] = Guid.NewGuid(), ["DataObjectCode"] = "unposted_invoices", ["ActionCode"] = "add_many", ["Status"] = "Queued",
                ["Data"] = new JObject { ["Company_Code"] = "AB", ["APInvoices"] = new JArray(Invoice("V3", "OK-1")) } });
            // Spectrum's invoice API echoes the batch, with an Error_Message on each entry it refused.
            var spectrum = new FakeHttp
            {
                Answer = (method, path, body) =>
                {
                    // Echoes the posted batch, marks each entry whose number starts with R as
                    // refused, and always answers 200.
                    var batch = JObject.Parse(body);
                    foreach (var entry in batch["APInvoices"].Where(e => ((string)e["Invoice_Number"]).StartsWith("R")))
                        entry["Error_Message"] = "Vendor is on hold";
                    return (HttpStatusCode.OK, batch);
                }
            };
            using var job = await SpectrumJob.BuildAsync("spectrum/ap/1 Action Processor", new { ApiConfig = new { Invoices = new { Enable_add_many = true } } },
                SpectrumJob.SystemConfig(), cloud, spectrum);

            await SpectrumJob.RunAsync(job);

            // The first cloud request fetches the subscriber's queued actions.
            Assert.Equal("/appnetwork/subscribers/42/spectrum/ap/1/actions/queued", cloud.Requests[0].Path);
            // Spectrum gets one invoice call per queued action.
            Assert.Equal(new[] { "/vendor/invoice", "/vendor/invoice" }, spectrum.Requests.Select(r => r.Path));
            // Basic authentication is built from the company code and the authorization id, joined
            // by a colon.
            Assert.Equal("Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("AB:AUTH-1")), spectrum.Authorizations[0]);
            var sent = JObject.Parse(spectrum.Requests[0].Body)["APInvoices"][0];
            // The company code is filled in on the entry, the ISO date is rewritten in
            // month/day/year form, and an empty APInvoiceDetails array is added where none was
            // given.
            Assert.Equal(("AB", "03/05/2024", 0), ((string)sent["Company_Code"], (string)sent["Invoice_Date"], ((JArray)sent["APInvoiceDetails"]).Count));

            var closed = cloud.ClosedActions.ToList();
            // Both actions fail: the first because Spectrum refused its entries, and the second
            // because the read-back described below fails.
            Assert.Equal(new[] { "Failed", "Failed" }, closed.Select(c => (string)c.Body["status"]));
            // Every refused entry is reported with Spectrum's message.
            var refused = closed[0].Body["resultData"]["Errors"];
            // There is one error per refused entry, so two for the first action.
            Assert.Equal(2, refused.Count());
            Assert.All(refused, e => Assert.Equal("Vendor is on hold", (string)e["Details"]["Error_Message"]));
            // An accepted batch is read back from the company's database for the cache changes.
            Assert.Equal("Unexpected Error", (string)closed[1].Body["resultData"]["Code"]);
            // No database server answers, so the read-back raises a SqlException, which is
            // reported under Unexpected Error.
            Assert.Contains("SqlException", (string)closed[1].Body["resultData"]["Errors"][0]["Text"]);
        }
        [Fact]
        public async Task A_refused_invoice_that_names_its_company_and_no_type_is_reported_as_refused()
        {
            var cloud = new FakeCloud();
            cloud.Queued.Add(new JObject { ["Id"] = Guid.NewGuid(), ["DataObjectCode"] = "unposted_invoices", ["ActionCode"] = "add_many", ["Status"] = "Queued",
                ["Data"] = new JObject { ["Company_Code"] = "AB", ["APInvoices"] = new JArray(new JObject { ["Company_Code"] = "AB", ["Vendor_Code"] = "V1", ["Invoice_Number"] = "R-1" }) } });
            var spectrum = new FakeHttp
            {
                Answer = (method, path, body) =>
                {
                    var batch = JObject.Parse(body);
                    // Marks the batch's only entry as refused.
                    batch["APInvoices"][0]["Error_Message"] = "Vendor is on hold";
                    return (HttpStatusCode.OK, batch);
                }
            };
            using var job = await SpectrumJob.BuildAsync("spectrum/ap/1 Action Processor", new { ApiConfig = new { Invoices = new { Enable_add_many = true } } },
                SpectrumJob.SystemConfig(), cloud, spectrum);

            await SpectrumJob.RunAsync(job);

            // The entry's own company code is sent as it was given.
            Assert.Equal("AB", (string)JObject.Parse(spectrum.Requests.Single().Body)["APInvoices"][0]["Company_Code"]);
            var closed = cloud.ClosedActions.Single().Body;
            // An entry refused by Spectrum closes as Bad Request, with Spectrum's message in the
            // error details.
            Assert.Equal(("Failed", "Bad Request"), ((string)closed["status"], (string)closed["resultData"]["Code"]));
            Assert.Equal("Vendor is on hold", (string)closed["resultData"]["Errors"].Single()["Details"]["Error_Message"]);
        }
        [Fact]
        public async Task Invoice_images_go_through_the_app_network_client_only_on_its_own_host()
        {
            var cloud = new FakeCloud();
            // Queues one action per host: an image URL on cloud.test and another on
            // files.cloud.test, both pointing at the same subscriber files path.
            foreach (var host in new[] { "cloud.test", "files.cloud.test" })
            {
                var invoice = Invoice("V1", "OK-" + host);
                invoice["Images"] = new JArray(new JObject { ["Image_File"] = $"http://{host}/appnetwork/subscribers/acme/files/7" });
                cloud.Queued.Add(new JObject { ["Id"] = Guid.NewGuid(), ["DataObjectCode"] = "unposted_invoices", ["ActionCode"] = "add_many", ["Status"] = "Queued",
                    ["Data"] = new JObject { ["Company_Code"] = "AB", ["APInvoices"] = new JArray(invoice) } });
            }
            // Echoes every batch unchanged, so no entry is refused.
            var spectrum = new FakeHttp { Answer = (method, path, body) => (HttpStatusCode.OK, JObject.Parse(body)) };
            using var job = await SpectrumJob.BuildAsync("spectrum/ap/1 Action Processor", new { ApiConfig = new { Invoices = new { Enable_add_many = true } } },
                SpectrumJob.SystemConfig(), cloud, spectrum);

            await SpectrumJob.RunAsync(job);

            // Exactly one request for the file path reaches the fake cloud, although both invoices
            // name that path.
            Assert.Single(cloud.Requests, r => r.Path == "/appnetwork/subscribers/acme/files/7");
            var sent = JObject.Parse(spectrum.Requests.First().Body)["APInvoices"][0];
            // The first invoice sent is the cloud.test one, and its Image_File is replaced by the
            // base64 of the body the fake cloud returned, {}.
            Assert.Equal(("OK-cloud.test", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("{}"))), ((string)sent["Invoice_Number"], (string)sent["Images"][0]["Image_File"]));
        }
        [Fact]
        public async Task Jc_action_processor_sends_a_queued_job_to_the_data_exchange_service_and_reports_its_errors()
        {
            // Every call to the data exchange service is answered with one row: type E, a message
            // and a field name. RootUrl is passed into the system config below.
            using var dataExchange = new FakeDataExchange { Reply = body => new[] { ("E", "Job already exists", "Job_Number") } };
            var cloud = new FakeCloud();
            cloud.Queued.Add(new JObject { ["Id"] = Guid.NewGuid(), ["DataObjectCode"] = "jobs", ["ActionCode"] = "add", ["Status"] = "Queued",
                ["Data"] = new JObject { ["Company_Code"] = "AB", ["Job_Number"] = "J1", ["Job_Description"] = "Main St Garage", ["Division"] = "D1", ["Phone"] = "(555) 123-4567", ["Start_Date"] = "2024-03-05" } });
            using var job = await SpectrumJob.BuildAsync("spectrum/jc/1 Action Processor", new { ApiConfig = new { Jobs = new { Enable_Add = true } } },
                SpectrumJob.SystemConfig(dataExchange.RootUrl), cloud);

            await SpectrumJob.RunAsync(job);

            var call = Assert.Single(dataExchange.Calls);
            // The job goes to AddJob as XML elements in the empty namespace, with the
            // authorization id added. The phone is reduced to digits and the date is sent in
            // month/day/year form.
            Assert.Equal("/ws/AddJob", call.Path);
            foreach (var field in new[] { "Authorization_ID xmlns=\"\">AUTH-1<", "Company_Code xmlns=\"\">AB<", "Job_Number xmlns=\"\">J1<", "Job_Description xmlns=\"\">Main St Garage<", "Division xmlns=\"\">D1<", "Phone xmlns=\"\">5551234567<", "Start_Date xmlns=\"\">03/05/2024<" })
                Assert.Contains(field, call.Body);
            var closed = Assert.Single(cloud.ClosedActions).Body;
            Assert.Equal("Failed", (string)closed["status"]);
            Assert.Equal("Bad Request", (string)closed["resultData"]["Code"]);
            var error = closed["resultData"]["Errors"].Single();
            // The E row becomes a Bad Request error, with the message as Text and the field as its
            // Source.
            Assert.Equal(("Job already exists", "Job_Number"), ((string)error["Text"], (string)error["Source"][0]));
        }
    }
}
