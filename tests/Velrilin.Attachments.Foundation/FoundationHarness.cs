using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Foundation;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.Clients._Models;

namespace PriviNia.Tests.FoundationAttachments
{
    /// <summary>The Foundation database as the readers and handlers see it: typed rows per model, and the statements run.</summary>
    public class FakeFoundationDb : IFoundationClient
    {
        /// <summary>
        /// Rows are keyed by model type, and a type that was never seeded reads as empty. The same
        /// objects are handed out on every read, so changing one changes what the next run sees.
        /// </summary>
        public Dictionary<Type, object[]> Rows { get; } = new Dictionary<Type, object[]>();
        public List<(string Sql, object Params)> Reads { get; } = new List<(string, object)>();
        public List<Query> Executed { get; } = new List<Query>();
        public Exception Failure { get; set; }

        public Task<IEnumerable<T>> GetDataWithTrimmedStringsAsync<T>(string query, object @params = null)
        {
            Reads.Add((query, @params));
            return Task.FromResult(Rows.TryGetValue(typeof(T), out var rows) ? rows.Cast<T>() : Enumerable.Empty<T>());
        }

        public Task PerformActionsAsync(IEnumerable<Query> queries)
        {
            // The throw comes before anything is recorded, so Executed stays empty when a failure
            // is set.
            if (Failure != null) throw Failure;
            Executed.AddRange(queries);
            return Task.CompletedTask;
        }

        /// <summary>
        /// These throw so that any code under test using the synchronous members makes the test
        /// fail.
        /// </summary>
        public IEnumerable<T> GetData<T>(string query, object @params = null) => throw new NotSupportedException();
        public int PerformAction(string query, object @params = null) => throw new NotSupportedException();
        public Task<int> PerformActionAsync(string query, object @params = null) => throw new NotSupportedException();
    }

    /// <summary>The cloud API's App Network endpoints: records each request and answers it.</summary>
    public class FakeCloud : HttpMessageHandler
    {
        public List<(string Method, string Path, string Body)> Requests { get; } = new List<(string, string, string)>();
        /// <summary>
        /// By default the queue is empty, so an action processor finds nothing to do.
        /// </summary>
        public JObject QueuedActions { get; set; } = new JObject { ["Data"] = new JArray() };

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var body = request.Content == null ? null : await request.Content.ReadAsStringAsync();
            var path = request.RequestUri.AbsolutePath;
            Requests.Add((request.Method.Method, path, body));
            JToken answer = new JObject();
            // Cache sync answers one Success per posted item, so the response count matches the
            // request. Other paths get an empty object.
            if (path.EndsWith("/cache/sync"))
                answer = new JArray(JArray.Parse(body).Select(_ => new JObject { ["status"] = "Success" }));
            else if (path.EndsWith("/actions/queued"))
                answer = QueuedActions;
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(answer.ToString(), Encoding.UTF8, "application/json") };
        }

        public IEnumerable<(string Path, JArray Body)> CacheSyncs =>
            Requests.Where(r => r.Path.EndsWith("/cache/sync")).Select(r => (r.Path, JArray.Parse(r.Body)));
    }

    public class FoundationJobContext : IServiceJobContext, IDisposable
    {
        /// <summary>Where the job's change detectors keep their SQLite files.</summary>
        public string DbFolder => Path.Combine(Path.GetTempPath(), "foundation_" + JobId.ToString("N"));

        public void Dispose()
        {
            Container?.Dispose();
            if (Directory.Exists(DbFolder))
                Directory.Delete(DbFolder, true);
        }

        public ServiceConfigurationBase Service { get; set; }
        public SystemConfiguration System { get; set; }
        public IContainer Container { get; set; }
        public Guid JobId { get; } = Guid.NewGuid();
        public IConfigurable ConfigurationProvider => Service;
        public IOrganizationContext OrganizationContext => Service;
        public IServiceContext ServiceContext => Service;
        public IConfigurable JobRunConfigurationProvider => null;
        public IConfigurable JobSystemConfigurationProvider => System;
        public IConfigurableConnection JobConnectionConfigurationProvider => null;
        public IContainer GetContainer() => Container;
        public ILifetimeScope GetLifetimeScope() => Container;
    }

    /// <summary>
    /// Builds the container of one job the way the Connector Service does: the [ServiceRunner] type
    /// named by the job as IServiceRunner, the job context, logger and token, then the part's startup
    /// with an Autofac builder and a Microsoft service collection (AppNetwork client included), the
    /// collection's services handed on to Autofac.
    /// </summary>
    public static class FoundationJob
    {
        public static readonly Assembly Part = typeof(FoundationPartnerLibraryStartup).Assembly;

        public static Type RunnerType(string serviceName) =>
            Part.GetTypes().Single(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName == serviceName);

        public static async Task<FoundationJobContext> BuildAsync(string serviceName, object config, FakeCloud cloud,
            IFoundationClient db = null, string connectionString = "Server=db;Database=foundation")
        {
            var context = new FoundationJobContext
            {
                Service = new ServiceConfigurationBase
                {
                    Configuration = JObject.FromObject(config).ToString(),
                    Organization = new Organization { Id = new Random().Next(1000, 1000000), UrlPart = "acme" },
                    Service = new Service { Id = 3, ServiceName = serviceName }
                },
                System = new SystemConfiguration { Configuration = new JObject { ["ConnectionString"] = connectionString }.ToString() }
            };
            var runnerType = RunnerType(serviceName);
            var builder = new ContainerBuilder();
            var services = new ServiceCollection();
            // The named client's primary handler is the fake, so every request reaches FakeCloud
            // and none goes out to a network.
            services.AddHttpClient("AppNetwork", c => c.BaseAddress = new Uri("http://cloud.test/"))
                .ConfigurePrimaryHttpMessageHandler(() => cloud);
            builder.RegisterType(runnerType).As<IServiceRunner>();
            builder.RegisterInstance(context).As<IServiceJobContext>();
            builder.RegisterInstance(context.OrganizationContext).As<IOrganizationContext>();
            builder.RegisterInstance(new Logger(runnerType)).As<ILogger>();
            builder.Register(c => CancellationToken.None).As<CancellationToken>();

            // Single throws unless the part holds exactly one such startup type.
            var startup = (IPartnerLibraryStartupWithMicrosoftDI)Activator.CreateInstance(
                Part.GetTypes().Single(t => typeof(IPartnerLibraryStartupWithMicrosoftDI).IsAssignableFrom(t)));
            await startup.ConfigureServicesAsync(builder, services, context);

            var provider = services.BuildServiceProvider();
            // Hands each Microsoft registration on to Autofac. Open generic definitions are
            // skipped. ExternallyOwned leaves disposal of those instances to the provider.
            foreach (var type in services.Select(d => d.ServiceType).Where(t => !t.IsGenericTypeDefinition).Distinct())
                builder.Register(c => provider.GetService(type)).As(type).ExternallyOwned();
            // Registered last, so Autofac resolves this instance over the client the startup
            // registered.
            if (db != null)
                builder.RegisterInstance(db).As<IFoundationClient>();
            context.Container = builder.Build();
            return context;
        }

        /// <summary>Runs the job's runner with the change detectors' files in a folder of their own.</summary>
        public static async Task<IServiceRunner> RunAsync(FoundationJobContext context)
        {
            var runner = context.Container.Resolve<IServiceRunner>();
            // Set only while the runner runs, and cleared in finally even when the runner throws.
            Environment.SetEnvironmentVariable("SqliteDbLocation", context.DbFolder);
            try
            {
                await runner.RunAsync();
            }
            finally
            {
                Environment.SetEnvironmentVariable("SqliteDbLocation", null);
            }
            return runner;
        }
    }
}
