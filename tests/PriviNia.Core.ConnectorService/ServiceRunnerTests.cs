/*
 * These tests run the connector's ServiceRunner against a LocalCloudApi on loopback and check what
 * it asked of that API. The static constructor maps service names onto test runners in
 * Program.ServiceRunnerTypes. Each test then queues one job whose ServiceName picks a runner.
 * Logins point RootUrl at the fake, and the non-public RunQueuedJobs is invoked by reflection.
 * Assertions read the fake's request log, the status codes it received and QuickTestService.Runs.
 * One test starts the connector executable as a child process. Another drives a command through
 * the SignalR hub.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Commands;
using PriviNia.Core.Extensions;
using PriviNia.Core.ConnectorService;
using PriviNia.Core.ConnectorService.Common;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.Configuration;
using PriviNia.Core.Plugins.ServiceRunner;
using Xunit;

namespace PriviNia.Tests.ConnectorService
{
    /// <summary>Registered by the startup of this (test) library, so the runner gets it only through that startup.</summary>
    public class StartupMarker
    {
    }

    /// <summary>
    /// Partner-library startup for this test assembly, called with the job context while the
    /// runner's container is built.
    /// </summary>
    public class QuickTestServiceStartup : IPartnerLibraryStartupWithMicrosoftDI
    {
        public Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceCollection serviceCollection, IServiceJobContext serviceJobContext)
        {
            // QuickTestService's constructor takes a StartupMarker, so resolving that runner fails
            // unless this registration has run.
            serviceCollection.AddSingleton(new StartupMarker());
            return Task.CompletedTask;
        }
    }

    /// <summary>A job runner that ends at once, keeping the typed config it was given.</summary>
    [ServiceRunner("Quick Test Service", typeof(SixtySecondTestServiceConfig))]
    public class QuickTestService : IServiceRunner
    {
        /// <summary>
        /// Static and keyed by job id, so tests that run at once each find only their own entry. It
        /// lives in this process only, so a run in a child process never lands here.
        /// </summary>
        public static readonly ConcurrentDictionary<Guid, string> Runs = new ConcurrentDictionary<Guid, string>();
        private readonly IServiceJobContext _context;
        private readonly SixtySecondTestServiceConfig _config;

        /// <summary>
        /// The marker, API communicator and cancellation token are only required to be resolvable;
        /// the runner keeps just the job context and its typed config.
        /// </summary>
        public QuickTestService(IServiceJobContext context, SixtySecondTestServiceConfig config, StartupMarker marker, PriviNiaApiCommunicator api, CancellationToken cancellationToken)
        {
            _context = context;
            _config = config;
        }

        public Task RunAsync()
        {
            // The config is bound from the job's Configuration string, which LocalCloudApi.Job
            // sets to TestString "hello", so a successful run stores "hello".
            Runs[_context.JobId] = _config.TestString;
            return Task.CompletedTask;
        }
    }

    /// <summary>A job runner that posts through the cloud's "VelrilinPortal" client, as the Spectrum secret rotation saves its system configuration.</summary>
    [ServiceRunner("Portal Test Service", typeof(SixtySecondTestServiceConfig))]
    public class PortalTestService : IServiceRunner
    {
        private readonly IHttpClientFactory _httpClientFactory;

        /// <summary>
        /// Takes only the factory, so construction depends on the runner's container providing
        /// IHttpClientFactory.
        /// </summary>
        public PortalTestService(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// The relative path resolves against the portal client's base address. The test below
        /// checks that the POST arrives at the fake, proving that base address is the login's
        /// RootUrl.
        /// </summary>
        public Task RunAsync() =>
            _httpClientFactory.CreateVelrilinPortalClient().PostAsync("api/Systems/SaveConfigurationBySystemIdAndOrganizationId", new StringContent("{}"));
    }

    public class ServiceRunnerTests
    {
        /// <summary>
        /// Keys must match the ServiceName values the tests put in their jobs. "No Such Service" is
        /// left out on purpose to reach the Failed path.
        /// </summary>
        static ServiceRunnerTests()
        {
            Program.ServiceRunnerTypes["Quick Test Service"] = typeof(QuickTestService);
            Program.ServiceRunnerTypes["Portal Test Service"] = typeof(PortalTestService);
            Program.ServiceRunnerTypes["Sixty Second Test Service"] = typeof(SixtySecondTestService);
        }

        /// <summary>
        /// Every API and hub call goes to the fake because RootUrl is its Root; the credentials are
        /// placeholders the fake never checks.
        /// </summary>
        private static LoginConfig Login(LocalCloudApi api) =>
            new LoginConfig { Name = "Acme", OrganizationName = "Acme", Username = "u", Password = "p", RootUrl = api.Root };

        /// <summary>
        /// Looks up a non-public instance method by name and returns its Task so the test can await
        /// it. Args are passed positionally and must match its signature.
        /// </summary>
        private static Task Call(ServiceRunner runner, string method, params object[] args) =>
            (Task)typeof(ServiceRunner).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(runner, args);

        /// <summary>
        /// Cases trace as follows. Expiring in 10 minutes, the quick runner runs with "hello" and
        /// signals Started then Finished. Expired 10 minutes ago, the job is only signalled
        /// TimedOut and never runs, so Runs has no entry. For an unregistered name the job is
        /// signalled Failed and no config is stored.
        /// </summary>
        [Theory]
        [InlineData("Quick Test Service", 10, "hello", new[] { JobStatus.Started, JobStatus.Finished })]
        [InlineData("Quick Test Service", -10, null, new[] { JobStatus.TimedOut })]
        [InlineData("No Such Service", 10, null, new[] { JobStatus.Failed })]
        public async Task QueuedJobIsRunAndItsStatusSignalled(string serviceName, int expiresInMinutes, string ranWithConfig, JobStatus[] statuses)
        {
            var jobId = Guid.NewGuid();
            using (var api = new LocalCloudApi(LocalCloudApi.Job(jobId, serviceName, DateTime.UtcNow.AddMinutes(expiresInMinutes))))
            {
                await Call(new ServiceRunner(new[] { Login(api) }, isInIsolation: true), "RunQueuedJobs");

                // The JobStatus values are cast to int to compare with the numbers parsed from the
                // status-update paths.
                Assert.Equal(statuses.Cast<int>(), api.Statuses(jobId));
                // TryGetValue leaves config null when the job never ran, which is what the
                // timed-out and failed cases expect.
                QuickTestService.Runs.TryGetValue(jobId, out var config);
                Assert.Equal(ranWithConfig, config);
            }
        }

        [Fact]
        public async Task VelrilinPortalClientReachesTheLoginsRootUrl()
        {
            var jobId = Guid.NewGuid();
            using (var api = new LocalCloudApi(LocalCloudApi.Job(jobId, "Portal Test Service", DateTime.UtcNow.AddMinutes(10))))
            {
                await Call(new ServiceRunner(new[] { Login(api) }, isInIsolation: true), "RunQueuedJobs");

                // The POST is recorded under its path alone, with no host, so this matches
                // whatever base the portal client used.
                Assert.Contains("POST /api/Systems/SaveConfigurationBySystemIdAndOrganizationId", api.Requests);
                Assert.Equal(new[] { (int)JobStatus.Started, (int)JobStatus.Finished }, api.Statuses(jobId));
            }
        }

        [Fact]
        public async Task StoppingCancelsTheRunningJob()
        {
            var jobId = Guid.NewGuid();
            using (var api = new LocalCloudApi(LocalCloudApi.Job(jobId, "Sixty Second Test Service", DateTime.UtcNow.AddMinutes(10))))
            {
                var runner = new ServiceRunner(new[] { Login(api) }, isInIsolation: true);
                // Not awaited, so the job is still running when Stop is called.
                var run = Call(runner, "RunQueuedJobs");
                // Waits up to 10 s for the first status (Started). The extra 500 ms lets the
                // runner get into the job before it is stopped.
                SpinWait.SpinUntil(() => api.Statuses(jobId).Any(), 10000);
                await Task.Delay(500);

                await runner.Stop();

                // The run must end with Cancelled and no Finished, showing that Stop reached the
                // running job.
                Assert.Equal(new[] { (int)JobStatus.Started, (int)JobStatus.Cancelled }, api.Statuses(jobId));
            }
        }

        /// <summary>
        /// The child process that StartIsolatedService starts: the service's exe with
        /// "RunService &lt;base64 json&gt;" fetches the job by its id, runs it and signals it.
        /// </summary>
        [Fact]
        public void IsolatedJobRunsInTheChildProcess()
        {
            var jobId = Guid.NewGuid();
            using (var api = new LocalCloudApi(LocalCloudApi.Job(jobId, "Quick Test Service", DateTime.UtcNow.AddMinutes(10))))
            {
                var parameters = new RunServiceParameters
                {
                    OrganizationName = "Acme",
                    JobId = jobId,
                    Credentials = new ApiCredentialsConfig { Username = "u", Password = "p", RootUrl = api.Root }
                };
                // Expects the connector executable beside the test binaries in the base directory.
                var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PriviNia.Core.ConnectorService.exe");
                // The command line is the RunService mode name followed by the base64 of the JSON
                // parameters, as one space-separated argument string.
                var child = Process.Start(new ProcessStartInfo(exe, ExecutionMode.RunService + " " + JsonConvert.SerializeObject(parameters).Base64Encode())
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                // Draining standard output before WaitForExit keeps the child from blocking on a
                // full redirected pipe.
                child.StandardOutput.ReadToEnd();
                child.WaitForExit();

                Assert.Equal(0, child.ExitCode);
                Assert.Contains($"GET /api/ServiceRunnerJobLogs/QueuedJobs/{jobId}", api.Requests);
                Assert.Equal(new[] { (int)JobStatus.Started, (int)JobStatus.Finished }, api.Statuses(jobId));
                // The job did run, since Finished was signalled, but in the child's own process,
                // so this process's static Runs has no entry.
                Assert.False(QuickTestService.Runs.ContainsKey(jobId));
            }
        }

        private class MonitorClient : ServiceClient
        {
            public MonitorClient() : base(ServiceInfo.ConnectorServiceMonitor)
            {
            }

            public override Task<Version> GetVersion() => Task.FromResult(new Version(1, 2, 3, 4));
        }

        [Fact]
        public async Task SystemCommandWithoutHandlerReturnsHandlerNotFoundOverTheHub()
        {
            using (var api = new LocalCloudApi())
            {
                var login = Login(api);
                // The runner's ExecuteCommandAsync is handed in as the command callback, so hub
                // commands are executed by a ServiceRunner using the same login.
                var hub = new SignalRConnectionManager(new[] { login }, new MonitorClient(), "ConnectorService",
                    new ServiceRunner(new[] { login }, isInIsolation: true).ExecuteCommandAsync);
                // Goes through negotiate, the connect event stream and start on the fake before
                // any message can be pushed.
                await hub.RefreshAsync();
                var requestId = Guid.NewGuid();

                // Pushed down the open event stream as an ExecuteSystemCommand call from the hub
                // named ConnectorServiceHub.
                api.CallClient("ExecuteSystemCommand", new JObject
                {
                    ["RequestId"] = requestId, ["SystemId"] = 1, ["SystemName"] = "No System", ["CommandName"] = "No Command", ["CommandData"] = new JObject()
                });

                // The first invocation must be CallHome, carrying the service name and
                // MonitorClient's version. Each take waits up to 10 s.
                Assert.True(api.HubInvocations.TryTake(out var callHome, 10000));
                Assert.Equal(("CallHome", "ConnectorService", "1.2.3.4"), ((string)callHome["M"], (string)callHome["A"][0], (string)callHome["A"][1]["ConnectorServiceVersion"]));
                Assert.True(api.HubInvocations.TryTake(out var completed, 10000));
                // No handler exists for "No Command", so the runner reports HandlerNotFound, keyed
                // by the same RequestId.
                Assert.Equal(("SystemCommandCompleted", requestId, (int)SystemCommandRequestResultType.HandlerNotFound),
                    ((string)completed["M"], (Guid)completed["A"][0], (int)completed["A"][1]["Status"]));
            }
        }
    }
}
