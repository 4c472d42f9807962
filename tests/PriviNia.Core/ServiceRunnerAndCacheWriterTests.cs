/*
 * Exercises the service runner and cache writer base classes and the schedule check through small
 * test doubles. Runner exposes the protected script evaluator; JobsReader produces 120 rows,
 * BrokenReader throws, and SkippedReader is registered with uploads off. RecordingClientFactory is
 * put into an Autofac container on the job context, so the cache writer's HTTP calls land in its
 * request list, which the test then inspects. The schedule tests call CanRunOnRequestedDate
 * directly with fixed start and requested times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Partners;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.Scheduler;
using PriviNia.Core.SystemInterface;
using Xunit;

namespace PriviNia.Tests.PriviNiaCore
{
    public class RunnerConfig : ConfigBase { public string Mode { get; set; } }
    public class RunnerSystemConfig : SystemConfigBase { public string Server { get; set; } }
    public class RunnerRunConfig { public int Batch { get; set; } }

    /// <summary>
    /// RunAsync does nothing, because the tests only look at what the base constructor reads from
    /// the job context and at script evaluation.
    /// </summary>
    public class Runner : ServiceRunner<RunnerConfig, RunnerSystemConfig, RunnerRunConfig>
    {
        public Runner(IServiceJobContext context) : base(context, CancellationToken.None) { }
        public override Task RunAsync() => Task.CompletedTask;
        /// <summary>
        /// Makes the protected EvaluateScriptAsync callable from a test.
        /// </summary>
        public Task<T> Evaluate<T>(string script, object globals) => EvaluateScriptAsync<T>(script, globals);
    }

    public class ScriptGlobals { public int Qty { get; set; } }

    /// <summary>
    /// Besides its 120 rows, this reader supplies the data-object pointer whose parts appear in the
    /// cache URL the test expects, between the organization's UrlPart and "/cache/sync".
    /// </summary>
    public class JobsReader : IDataReader, ISystemInterfaceDataObjectPointerProvider
    {
        public Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken) =>
            Task.FromResult(Enumerable.Range(1, 120).Select(i => (object) new { Id = i }));

        public Task<SystemInterfaceDataObjectPointer> ProvideDataObjectPointerAsync(CancellationToken cancellationToken) =>
            Task.FromResult(new SystemInterfaceDataObjectPointer("sage100/jc/2/jobs"));
    }

    /// <summary>
    /// Listing IDataReader again makes the class re-implement the interface, so calls made through
    /// IDataReader reach this throwing GetDataAsync and not the one it hides.
    /// </summary>
    public class BrokenReader : JobsReader, IDataReader
    {
        public new Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken) => throw new InvalidOperationException("reader down");
    }

    public class SkippedReader : JobsReader { }

    public class JobsCacheWriter : CacheWriterServiceV2<CacheWriterConfigV2, SystemConfigBase>
    {
        public JobsCacheWriter(IServiceJobContext context) : base(context, CancellationToken.None)
        {
            // The failing reader is registered first, so the later uploads show that the writer
            // carries on past a reader that throws.
            RegisterDataCacheHandler<BrokenReader>(new CacheWriterObjectConfig { UploadObject = true });
            RegisterDataCacheHandler<SkippedReader>(new CacheWriterObjectConfig { UploadObject = false });
            RegisterDataCacheHandler<JobsReader>(new CacheWriterObjectConfig { UploadObject = true });
        }
    }

    /// <summary>Hands out clients whose requests it records and answers with one body.</summary>
    public class RecordingClientFactory : HttpMessageHandler, IHttpClientFactory
    {
        /// <summary>
        /// Each entry keeps the method, the path with its query, and the body text of one request,
        /// in the order the requests were sent.
        /// </summary>
        public List<(HttpMethod Method, string Url, string Body)> Requests { get; } = new List<(HttpMethod, string, string)>();

        /// <summary>
        /// Passing false keeps the client from disposing this shared handler when the client is
        /// disposed. The base address lets relative request URIs resolve.
        /// </summary>
        public HttpClient CreateClient(string name) => new HttpClient(this, false) { BaseAddress = new Uri("http://cache.test/") };

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Requests.Add((request.Method, request.RequestUri.PathAndQuery, await request.Content.ReadAsStringAsync()));
            // Every request gets the same reply, which reports a failed row. The test still sees
            // three PUTs, so this reply does not stop the later batches.
            return new HttpResponseMessage(System.Net.HttpStatusCode.OK)
            {
                Content = new StringContent("[{\"status\":\"Failed\",\"error\":\"dup\",\"keys\":{\"Id\":1}}]")
            };
        }
    }

    public class ServiceRunnerAndCacheWriterTests
    {
        [Fact]
        public void Runner_reads_its_service_system_and_run_configurations_from_the_job()
        {
            // Each configuration level is given as JSON, and the runner turns each into its own
            // type parameter: service config, system config and run config.
            var context = new JobContext
            {
                ServiceConfiguration = new ServiceConfigurationBase
                {
                    Configuration = "{\"Mode\":\"full\"}", Organization = new Organization { Id = 4 }, Service = new Service { Id = 2 }
                },
                JobSystemConfigurationProvider = new SystemConfiguration { Configuration = "{\"Server\":\"s1\"}" },
                JobRunConfigurationProvider = new ServiceRunnerJobLog { ConfigurationJson = "{\"Batch\":50}" }
            };

            var runner = new Runner(context);

            Assert.Equal("full", runner.Config.Mode);
            Assert.Equal("s1", runner.SystemConfig.Server);
            Assert.Equal(50, runner.ServiceRunConfig.Batch);
            Assert.Equal((4, 2, context.JobId), (runner.OrganizationId, runner.ServiceId, runner.JobId));
        }

        [Fact]
        public async Task Runner_evaluates_a_configured_script_predicate_against_its_globals()
        {
            // The nested initializer sets Configuration on the ServiceConfiguration that
            // JobContext already creates, and does not assign a new one.
            var runner = new Runner(new JobContext { ServiceConfiguration = { Configuration = "{}" } });

            // Members of the globals object are visible to the script by bare name, so Qty is 5
            // and 5 > 3 gives true.
            Assert.True(await runner.Evaluate<bool>("Qty > 3 && System.Linq.Enumerable.Any(new[] { 1, 2 })", new ScriptGlobals { Qty = 5 }));
            // Missing is not a member of ScriptGlobals, so the script cannot be evaluated and the
            // call ends in an exception.
            await Assert.ThrowsAnyAsync<Exception>(() => runner.Evaluate<bool>("Missing > 3", new ScriptGlobals()));
        }

        [Fact]
        public async Task Cache_writer_uploads_enabled_readers_in_batches_and_survives_a_failing_reader()
        {
            var cache = new RecordingClientFactory();
            var builder = new ContainerBuilder();
            builder.RegisterInstance<IHttpClientFactory>(cache);
            // Scope is the container from which the cache writer resolves IHttpClientFactory, so
            // every request it makes goes through the recorder.
            var context = new JobContext { Scope = builder.Build() };
            context.ServiceConfiguration.Organization = new Organization { Id = 4, UrlPart = "acme" };
            context.ServiceConfiguration.Configuration = "{}";

            await new JobsCacheWriter(context).RunAsync();

            var puts = cache.Requests;
            Assert.All(puts, r => Assert.Equal(HttpMethod.Put, r.Method));
            Assert.All(puts, r => Assert.Equal("/appnetwork/subscribers/acme/sage100/jc/2/data/jobs/cache/sync", r.Url));
            // The 120 rows are split into batches of at most 50: 50, 50 and 20. The last batch
            // ends with Id 120, which shows that row order is kept.
            Assert.Equal(new[] { 50, 50, 20 }, puts.Select(r => JArray.Parse(r.Body).Count));
            Assert.Equal(120, (int) JArray.Parse(puts[2].Body).Last["Id"]);
        }

        [Fact]
        public void One_time_schedule_runs_at_its_start_and_not_again_later()
        {
            var once = new ServiceSequenceScheduleDateTimeInfo
            {
                StartDateTime = new DateTime(2026, 1, 1, 8, 0, 0), TimeZone = "UTC", Interval = 1, IntervalType = IntervalType.Once
            };

            // The requested time equals the start, so the check passes. A day and an hour later it
            // fails, because the schedule runs only once.
            Assert.True(once.CanRunOnRequestedDate(null, TimeZoneInfo.Utc, new DateTime(2026, 1, 1, 8, 0, 0), TimeZoneInfo.Utc));
            Assert.False(once.CanRunOnRequestedDate(null, TimeZoneInfo.Utc, new DateTime(2026, 1, 2, 9, 0, 0), TimeZoneInfo.Utc));
        }

        [Fact]
        public void Schedule_without_a_time_zone_is_read_in_local_time()
        {
            // TimeZone is left empty and the local zone is passed both times, so 9:00 falls one
            // hourly interval after the 8:00 start.
            var hourly = new ServiceSequenceScheduleDateTimeInfo
            {
                StartDateTime = new DateTime(2026, 1, 1, 8, 0, 0), TimeZone = "", Interval = 1, IntervalType = IntervalType.Hour
            };

            Assert.True(hourly.CanRunOnRequestedDate(null, TimeZoneInfo.Local, new DateTime(2026, 1, 1, 9, 0, 0), TimeZoneInfo.Local));
        }
    }
}
