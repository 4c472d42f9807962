/*
 * Tests the Vista attachment jobs built by VistaJob with a FakeCloud. One test resolves every
 * service runner with a full config, then each reader and handler in the scope the runtime would
 * give it. Others check that runners start when config sections are null, and drive the MS quote
 * form, the AP cache writer over two runs, the DM cache-file service's retry of a failed file and
 * the EM readers' query files. The last tests check a JC handler that reaches the database and a
 * refresh-cache key lookup across default companies, using an explorer client defined in this
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Data.SqlClient;
using System.Threading;
using Xunit;

namespace PriviNia.Tests.VistaAttachments
{
    public class VistaJobTests
    {
        [Fact]
        public async Task Each_job_resolves_from_its_container_with_every_reader_and_handler()
        {
            // The service list must hold 45 names, with no duplicates.
            var names = VistaJob.ServiceNames.ToList();
            Assert.Equal(45, names.Count);
            Assert.Equal(names.Count, names.Distinct().Count());

            var failures = new List<string>();
            // Collects handler types whose construction got as far as connecting to SQL, kept
            // apart from failures so that they do not fail the test.
            var connecting = new HashSet<string>();
            foreach (var name in names)
            {
                // The config is built from the schema type declared in the runner's
                // ServiceRunnerAttribute, so every section is present.
                using var job = await VistaJob.BuildAsync(name, VistaJob.FullConfig(VistaJob.RunnerType(name).GetCustomAttribute<ServiceRunnerAttribute>().ConfigSchemaType), VistaJob.SystemConfig(), new FakeCloud());
                object runner;
                // A runner that fails to resolve is recorded, and continue skips its reader and
                // handler checks.
                try { runner = job.Container.Resolve<IServiceRunner>(); }
                catch (Exception e) { failures.Add($"{name}: {e}"); continue; }
                Assert.IsType(VistaJob.RunnerType(name), runner);

                var readers = runner.GetType().GetProperty("ReaderObjects")?.GetValue(runner) as IEnumerable<CacheDataReaderInfo> ?? new CacheDataReaderInfo[0];
                // A reader without config is skipped by the cache writer, as here.
                foreach (var reader in readers.Where(r => r.Config != null))
                    try
                    {
                        // The reader's config is registered as itself and as
                        // CacheWriterObjectConfig before its own ContainerBuilding runs.
                        using (var scope = job.Container.BeginLifetimeScope(c => { c.RegisterInstance(reader.Config).AsSelf().As<CacheWriterObjectConfig>(); reader.ContainerBuilding(c); }))
                            Assert.NotNull(reader.InstanceResolver(scope));
                    }
                    catch (Exception e) { failures.Add($"{name} {reader.DataObjectPointer}: {e}"); }

                var handlers = runner.GetType().GetProperty("QueuedActionHandlers")?.GetValue(runner) as IEnumerable<QueuedActionHandlerInfo> ?? new QueuedActionHandlerInfo[0];
                foreach (var handler in handlers)
                    try
                    {
                        // The scope the action processor gives each handler: the handler, its config, the service config.
                        using (var scope = job.Container.BeginLifetimeScope(c =>
                        {
                            c.RegisterType(handler.HandlerType).AsSelf();
                            c.RegisterInstance(handler.QueuedActionHandlerConfig).AsSelf().As<QueuedActionHandlerConfig>();
                            // The service config is read from the runner's Config property by
                            // reflection and registered under its own type.
                            c.RegisterInstance(runner.GetType().GetProperty("Config").GetValue(runner)).AsSelf();
                        }))
                            Assert.NotNull(scope.Resolve(handler.HandlerType));
                    }
                    // Handlers whose constructor reads the Vista database (its input formats) get as far as connecting.
                    catch (Exception e) when (e.GetBaseException() is System.Data.SqlClient.SqlException) { connecting.Add(handler.HandlerType.FullName); }
                    catch (Exception e) { failures.Add($"{name} {handler.HandlerType.Name}: {e}"); }
            }
            // The failure message starts with the job count, then lists each failure on its own
            // line.
            Assert.True(failures.Count == 0, names.Count + " jobs\n" + string.Join("\n", failures));
        }

        [Fact]
        public async Task Action_processor_starts_from_a_run_config_whose_instance_id_list_is_null()
        {
            const string name = Velrilin.Attachments.Vista.ActionProcessor.ViewpointActionProcessorService.ServiceName;
            using var job = await VistaJob.BuildAsync(name, VistaJob.FullConfig(VistaJob.RunnerType(name).GetCustomAttribute<ServiceRunnerAttribute>().ConfigSchemaType), VistaJob.SystemConfig(), new FakeCloud());
            // An RTAP v2 run names its action path; its instance id list comes as null.
            job.JobRunConfigurationProvider = new PriviNia.Core.ApiSystemModels.ServiceRunnerJobLog
            {
                ConfigurationJson = "{\"IsRtap\":true,\"Version\":2,\"ActionPath\":\"Viewpoint/jc/1/jobmaster/update\",\"ActionInstanceIds\":null}"
            };

            // Only the runner's type is checked; resolving it must not throw when
            // ActionInstanceIds is null.
            Assert.IsType<Velrilin.Attachments.Vista.ActionProcessor.ViewpointActionProcessorService>(job.Container.Resolve<IServiceRunner>());
        }

        [Fact]
        public async Task Ms_cache_writer_starts_from_settings_whose_quotes_section_is_null()
        {
            // The quotes section is null while tickets is enabled.
            using var job = await VistaJob.BuildAsync("vista/ms/2 Cache Writer", new { ApiConfig = new { quotes = (object)null, tickets = new { Enable = true } } }, VistaJob.SystemConfig(), new FakeCloud());
            var runner = (CacheWriterServiceWithDiffySupportV2<Velrilin.Attachments.Vista.ms.v2.CacheWriterConfig, ViewpointSystemConfig>)job.Container.Resolve<IServiceRunner>();
            // Only the tickets reader uploads; the null quotes section produces no uploading
            // reader.
            Assert.Equal(new[] { "vista/ms/2/tickets" }, runner.ReaderObjects.Where(r => r.Config.UploadObject).Select(r => r.DataObjectPointer.ToString()));
        }

        /// <summary>A quote header form whose save Vista's validation refuses.</summary>
        private class RefusedQuoteForm : Velrilin.Attachments.Vista.FormToolingV2.Form, Velrilin.Attachments.Vista.FormToolingV2.IForm
        {
            /// <summary>
            /// With an empty property array, the base form carries no fields; its Save always
            /// refuses, with one validation error.
            /// </summary>
            public RefusedQuoteForm() => Properties = new Velrilin.Attachments.Vista.FormToolingV2.FormProperty[0];
            (bool success, IEnumerable<IDictionary<string, object>> rows, IEnumerable<Velrilin.Attachments.Vista.FormToolingV2.ValidationResult> validationResults)
                Velrilin.Attachments.Vista.FormToolingV2.IForm.Save(System.Data.IDbTransaction transaction, bool? overrideValidation) =>
                (false, null, new[] { new Velrilin.Attachments.Vista.FormToolingV2.ValidationResult { ErrorMessage = "Customer 9 is not on file." } });
        }

        [Fact]
        public async Task Ms_quote_whose_header_save_is_refused_returns_the_validation_errors()
        {
            var data = new JObject { ["QuoteType"] = "C", ["MSCo"] = 1, ["Quote"] = "Q1", ["Customer"] = 9 };
            // Add gets the refused form, the quote data, a null third argument and a logger. The
            // second element of its result must be the validation messages, passed through
            // unchanged.
            var (_, errors) = await Velrilin.Attachments.Vista.ms.v2._Form.QuotesForm.Add(new RefusedQuoteForm(), data, null, new GnetLogger.Logger(GetType()));
            Assert.Equal(new[] { "Customer 9 is not on file." }, errors);
        }

        /// <summary>The rows the Vista database would give a reader.</summary>
        private class RowsReader : PriviNia.Core.Partners.IDataReader
        {
            /// <summary>
            /// A List, so the test can remove rows between runs. Each call returns a materialised
            /// list of deep clones.
            /// </summary>
            private readonly List<JObject> _rows;
            public RowsReader(List<JObject> rows) => _rows = rows;
            public Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken) => Task.FromResult(_rows.Select(r => (object)r.DeepClone()).ToList().AsEnumerable());
        }

        private static JObject Hold(int apTrans, string holdCode) => new JObject
        {
            ["APCo"] = 1, ["Mth"] = new DateTime(2023, 4, 1), ["APTrans"] = apTrans, ["APLine"] = 1, ["APSeq"] = 1, ["HoldCode"] = holdCode, ["KeyID"] = apTrans * 10
        };

        [Fact]
        public async Task Ap_cache_writer_uploads_invoice_holds_and_deletes_a_released_one_by_its_natural_key()
        {
            var cloud = new FakeCloud();
            using var job = await VistaJob.BuildAsync("vista/ap/2 Cache Writer", new { ApiConfig = new { invoice_holds = new { Enable = true } } }, VistaJob.SystemConfig(), cloud);
            var runner = (CacheWriterServiceWithDiffySupportV2<Velrilin.Attachments.Vista.ap.v2.CacheWriterConfig, Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig>)job.Container.Resolve<IServiceRunner>();
            // Only invoice_holds is enabled, so exactly one reader uploads.
            var holds = runner.ReaderObjects.Single(r => r.Config.UploadObject);
            Assert.Equal("vista/ap/2/invoice_holds", holds.DataObjectPointer.ToString());

            // The part's reader goes to the Vista database (no server answers here).
            using (var scope = job.Container.BeginLifetimeScope(holds.ContainerBuilding))
                await Assert.ThrowsAsync<SqlException>(async () => (await ((PriviNia.Core.Partners.IDataReader)holds.InstanceResolver(scope)).GetDataAsync(CancellationToken.None)).ToList());

            var rows = new List<JObject> { Hold(7, "H1"), Hold(8, "H2") };
            // Swaps in a RowsReader over rows, keeping the rest of the reader's settings, so the
            // diff runs on known data.
            runner.ReaderObjects[runner.ReaderObjects.IndexOf(holds)] = new CacheDataReaderInfo(_ => new RowsReader(rows), holds.DataObjectPointer, holds.Config, holds.ContainerBuilding, holds.UseDiffyLogic, holds.DisableDeletes);
            // Points the local SQLite store at the job's folder, and clears the variable again in
            // the finally.
            Environment.SetEnvironmentVariable("SqliteDbLocation", job.DbFolder);
            try
            {
                // The first run uploads both holds. Hold 7 is then removed, and the second run
                // sends only its delete, since hold 8 has not changed.
                await runner.RunAsync();
                rows.RemoveAt(0);
                await runner.RunAsync();
            }
            finally { Environment.SetEnvironmentVariable("SqliteDbLocation", null); }

            var syncs = cloud.CacheSyncs.ToList();
            Assert.All(syncs, s => Assert.Equal("/appnetwork/subscribers/acme/vista/ap/2/data/invoice_holds/cache/sync", s.Path));
            // The startup keys a hold by company, month (as "s"), transaction, line, sequence and hold code.
            Assert.Equal(new[] { "upsert 7 H1", "upsert 8 H2", "delete natural/1/2023-04-01T00%3A00%3A00/7/1/1/H1" },
                syncs.SelectMany(s => s.Body).Select(o => o["operation"] + " " + (o["key"] ?? o["data"]["APTrans"] + " " + o["data"]["HoldCode"])));
        }

        [Fact]
        public async Task Dm_cache_file_counts_a_sync_result_without_status_as_written_and_sends_only_the_failed_file_again()
        {
            // The cache answers the first file with no status and fails the second.
            var cloud = new FakeCloud();
            // Each sync entry with AttachmentID 2 is answered Failed; every other entry gets an
            // empty object, with no status. Any path other than a cache sync is answered with an
            // empty object.
            cloud.Answer = (method, path, body) => (HttpStatusCode.OK, path.EndsWith("/cache/sync")
                ? new JArray(JArray.Parse(body).Select(o => o["data"]["AttachmentID"].Value<int>() == 2 ? new JObject { ["status"] = "Failed", ["error"] = "rejected" } : new JObject()))
                : (JToken)new JObject());
            using var job = await VistaJob.BuildAsync("vista/dm/2 Action Processor", new { }, VistaJob.SystemConfig(), cloud);
            // The service is built directly from the job's HTTP client factory and change detector
            // provider, for subscriber acme and the attachment_files pointer.
            var service = new Velrilin.Attachments.Vista.dm.v2.attachment_files.cache_file.CacheFileService(job.Container.Resolve<IHttpClientFactory>(),
                job.Container.Resolve<IDataObjectChangeDetectorProvider>(), new GnetLogger.Logger(GetType()), "acme", "vista/dm/2/attachment_files");
            var files = new JArray(new JObject { ["AttachmentID"] = 1, ["FileName"] = "a.pdf" }, new JObject { ["AttachmentID"] = 2, ["FileName"] = "b.pdf" });

            Environment.SetEnvironmentVariable("SqliteDbLocation", job.DbFolder);
            try
            {
                // The first run sends files 1 and 2. The second run sends only file 2: file 1's
                // status-less result was counted as written, while file 2's Failed result was not.
                await service.RunCache(files);
                await service.RunCache(files);
            }
            finally { Environment.SetEnvironmentVariable("SqliteDbLocation", null); }

            Assert.All(cloud.CacheSyncs, s => Assert.Equal("/appnetwork/subscribers/acme/vista/dm/2/data/attachment_files/cache/sync", s.Path));
            // Each sync body is printed as its AttachmentIDs joined by spaces, one string per
            // sync.
            Assert.Equal(new[] { "1 2", "2" }, cloud.CacheSyncs.Select(s => string.Join(" ", s.Body.Select(o => o["data"]["AttachmentID"]))));
        }

        [Fact]
        public async Task Em_cache_writer_registers_the_four_readers_of_query_files_and_each_reads_its_file_before_the_vista_database()
        {
            // Enables the four data objects whose readers use query files.
            var config = new { ApiConfig = new { equipment_parts = new { Enable = true }, equipment_warranties = new { Enable = true }, job_templates = new { Enable = true }, locations = new { Enable = true } } };
            using var job = await VistaJob.BuildAsync("vista/em/2 Cache Writer", config, VistaJob.SystemConfig(), new FakeCloud());
            var runner = (CacheWriterServiceWithDiffySupportV2<Velrilin.Attachments.Vista.em.v2.CacheWriterConfig, Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig>)job.Container.Resolve<IServiceRunner>();
            // The enabled readers must come in this order.
            var enabled = runner.ReaderObjects.Where(r => r.Config.UploadObject).ToList();
            Assert.Equal(new[] { "vista/em/2/equipment_parts", "vista/em/2/equipment_warranties", "vista/em/2/job_templates", "vista/em/2/locations" },
                enabled.Select(r => r.DataObjectPointer.ToString()));

            // Company 1 of EM group 1: each reader reads its query file (a missing file throws an IO
            // exception) and then goes to the Vista database (no server answers here).
            var companies = new Velrilin.Attachments.Vista.CacheWriter.CompanyConfigSquashed { Companies = new[] { 1 }, EMGroups = new[] { 1 } };
            foreach (var reader in enabled)
                using (var scope = job.Container.BeginLifetimeScope(c => { c.RegisterInstance(reader.Config).As<CacheWriterObjectConfig>(); reader.ContainerBuilding(c); }))
                {
                    var instance = reader.InstanceResolver(scope);
                    // GetViewpointObjects is non-public, so it is invoked by reflection with the
                    // squashed company config.
                    var rows = (IEnumerable<JObject>)instance.GetType().GetMethod("GetViewpointObjects", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(instance, new object[] { companies });
                    // The rows are lazy, so the error appears only when ToList enumerates them.
                    // Throws is exact, so an IO exception from a missing query file would fail the
                    // test.
                    Assert.Throws<SqlException>(() => rows.ToList());
                }
        }

        [Fact]
        public async Task Jc_action_processor_hands_a_queued_estimate_change_to_its_form_handler_which_reaches_the_vista_database()
        {
            var cloud = new FakeCloud();
            // A change keyed by KeyID 55, followed by an add with empty data, while only change is
            // enabled for original_estimates.
            cloud.Queued.Add(new JObject { ["Id"] = Guid.NewGuid(), ["DataObjectCode"] = "original_estimates", ["ActionCode"] = "change", ["Status"] = "Queued",
                ["Data"] = new JObject { ["__key"] = new JObject { ["KeyID"] = 55 }, ["UM"] = "EA" } });
            cloud.Queued.Add(new JObject { ["Id"] = Guid.NewGuid(), ["DataObjectCode"] = "original_estimates", ["ActionCode"] = "add", ["Status"] = "Queued", ["Data"] = new JObject() });
            using var job = await VistaJob.BuildAsync("vista/jc/2 Action Processor", new { ApiConfig = new { OriginalEstimates = new { Enable_change = true } } }, VistaJob.SystemConfig(), cloud);

            await VistaJob.RunAsync(job);

            // The enabled action is taken: its form handler reads Vista's input masks as it is built,
            // the database does not answer, so the action stays queued (not closed) for the next run.
            Assert.Equal(new[] { "GET /appnetwork/subscribers/42/vista/jc/2/actions/queued" }, cloud.Requests.Select(r => r.Method + " " + r.Path));
            // The runner is resolved again to inspect its handler list.
            var runner = (Velrilin.Attachments.Vista.jc.v2.ActionProcessor)job.Container.Resolve<IServiceRunner>();
            // Exactly one handler has ProcessQueuedEvent set, and it must be the change handler.
            var change = runner.QueuedActionHandlers.Single(h => h.QueuedActionHandlerConfig.ProcessQueuedEvent);
            Assert.Equal(typeof(Velrilin.Attachments.Vista.jc.v2.original_estimates.change.ChangeOriginalEstimateHandler), change.HandlerType);
            // Resolves the handler in a scope holding the runner's config. The root cause must be
            // a SqlException, the same failure that leaves the action queued during the run.
            using var scope = job.Container.BeginLifetimeScope(c => { c.RegisterType(change.HandlerType); c.RegisterInstance(runner.Config); });
            var error = Assert.ThrowsAny<Exception>(() => scope.Resolve(change.HandlerType));
            Assert.IsType<SqlException>(error.GetBaseException());
        }

        /// <summary>The cloud's cache explorer: it holds record 7 of company 1, found by a filter on that company.</summary>
        private class CachedRecords : Velrilin.Core.IAppNetworkExplorerClient
        {
            /// <summary>
            /// Answers with the record whose KeyID is 7 only when some filter names a property
            /// ending in Co with the value 1; any other request gets an empty document list.
            /// </summary>
            public Task<Velrilin.Core.Client.CacheRecordsV2Response<T>> GetCacheRecordsStream<T>(Velrilin.Core.Client.CacheRecordsRequestV2 request) =>
                Task.FromResult(new JObject
                {
                    ["Documents"] = request.Filters.Any(f => f.PropertyName.EndsWith("Co") && Equals(f.Value, 1))
                        ? new JArray(new JObject { ["data"] = new JObject { ["KeyID"] = 7 } }) : new JArray()
                }.ToObject<Velrilin.Core.Client.CacheRecordsV2Response<T>>());

            /// <summary>
            /// These members throw, so a reader that calls anything but GetCacheRecordsStream fails
            /// the test.
            /// </summary>
            public Task<Velrilin.Core.Client.PaginatedResponse<Velrilin.Core.InterfaceSystem.CacheRecord<T>>> GetCacheRecords<T>(int subscriberId, int dataObjectId,
                IEnumerable<Velrilin.Core.Client.ExplorerFilter> filters = null, int pageNumber = 1, int pageSize = 10, string[] selectProperties = null) => throw new NotImplementedException();
            public Task<Velrilin.Core.InterfaceSystem.CacheRecord<T>> GetCacheRecord<T>(string partitionKey, Guid cacheId, string[] selectProperties = null) => throw new NotImplementedException();
            public Task<Velrilin.Core.InterfaceSystem.CacheRecord<T>> GetCacheRecord<T>(int subscriberId, Guid cacheId, string[] selectProperties = null) => throw new NotImplementedException();
            public Task<Velrilin.Core.Client.PaginatedResponse<Velrilin.Core.Action.AppNetworkExplorerActionInstance>> GetActions(Velrilin.Core.Client.ListActionsRequest request,
                bool includeInput = false, bool includeOutput = false, int pageNumber = 1, int pageSize = 10) => throw new NotImplementedException();
            public Task<Velrilin.Core.Client.PaginatedResponse<Velrilin.Core.Action.AppNetworkExplorerActionInstance>> GetActionsByStatusAndPath(int subscriberId,
                Velrilin.Core.InterfaceSystem.ActionStatus status, Velrilin.Core.InterfaceSystem.ActionPath actionPath, bool includeInput = false, bool includeOutput = false,
                int pageNumber = 1, int pageSize = 10) => throw new NotImplementedException();
        }

        [Theory]
        [InlineData("vista/jc/2/change_orders")]
        [InlineData("vista/jc/2/job_phases")]
        [InlineData("vista/po/2/change_orders")]
        public async Task Refresh_of_every_default_company_finds_the_keys_cached_for_each_company(string dataObject)
        {
            var cloud = new FakeCloud();
            // The data object's own path is answered with Id 5, and every other path with an empty
            // object.
            cloud.Answer = (method, path, body) => (HttpStatusCode.OK, path == "/appnetwork/" + dataObject ? new JObject { ["Id"] = 5 } : new JObject());
            // The job is the po/2 cache writer; its system config, HTTP client factory and
            // organization context are shared by all three readers.
            using var job = await VistaJob.BuildAsync("vista/po/2 Cache Writer", new { }, VistaJob.SystemConfig(), cloud);
            var system = job.Container.Resolve<ViewpointSystemConfig>();
            var factory = job.Container.Resolve<IHttpClientFactory>();
            var organization = job.Container.Resolve<PriviNia.Core.IOrganizationContext>();
            var logger = new GnetLogger.Logger(GetType());

            // Company -1, the inputs' default, stands for every default company (here only 1).
            var keyIds = dataObject == "vista/jc/2/change_orders"
                ? await new Velrilin.Attachments.Vista.jc.v2.change_orders.DataReader(system, logger, new CacheWriterObjectConfig(), factory, new CachedRecords(), organization)
                    .GetKeyIdsOfCachedRecordsAsync(new Velrilin.Attachments.Vista.jc.v2.change_orders.refresh_cache.JcChangeOrdersRefreshCacheInput())
                : dataObject == "vista/jc/2/job_phases"
                ? await new Velrilin.Attachments.Vista.jc.v2.job_phases.DataReader(system, logger, new CacheWriterObjectConfig(), factory, new CachedRecords(), organization)
                    .GetKeyIdsOfCachedRecordsAsync(new Velrilin.Attachments.Vista.jc.v2.job_phases.refresh_cache.RefreshCacheJobPhasesInput())
                : await new Velrilin.Attachments.Vista.po.v2.change_orders.DataReader(system, logger, new Velrilin.Attachments.Vista.po.v2.change_orders.DataReaderConfig(), new CachedRecords(), factory, organization)
                    .GetKeyIdsOfCachedRecordsAsync(new Velrilin.Attachments.Vista.po.v2.change_orders.__Model.PoChangeOrdersRefreshCacheInputByPO { PO = "PO1" });

            // Key 7 is only returned for a filter on company 1, so getting it shows the default
            // company was put into the filter.
            Assert.Equal(new[] { 7 }, keyIds);
        }
    }
}
