/*
 * Test harness for jobs of the Vista part. FakeHttp records each HTTP request and answers it
 * through a replaceable function, and FakeCloud answers the cloud's queued-action and cache-sync
 * calls. VistaJob builds one job's Autofac container with the named cloud clients, the explorer
 * client and the API communicator all sending through the same FakeCloud. A test builds a job with
 * BuildAsync, may add actions to cloud.Queued, runs the job with RunAsync, and then reads
 * Requests, CacheSyncs or ClosedActions. Disposing the VistaJobContext disposes the container and
 * deletes the job's SQLite folder.
 */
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
using Autofac.Builder;
using GnetLogger;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Vista;

namespace PriviNia.Tests.VistaAttachments
{
    /// <summary>An HTTP server in memory: records each request and answers it through Answer.</summary>
    public class FakeHttp : HttpMessageHandler
    {
        /// <summary>
        /// Requests and Authorizations each gain one entry per request, so the same index in both
        /// refers to the same call.
        /// </summary>
        public List<(string Method, string Path, string Body)> Requests { get; } = new List<(string, string, string)>();
        public List<string> Authorizations { get; } = new List<string>();
        /// <summary>
        /// Default answer: status 200 with an empty JSON object for any call.
        /// </summary>
        public Func<string, string, string, (HttpStatusCode, JToken)> Answer { get; set; } = (m, p, b) => (HttpStatusCode.OK, new JObject());

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The body is null for a request without content, such as a plain GET, so Answer and
            // the recorded tuple see null rather than an empty string.
            var body = request.Content == null ? null : await request.Content.ReadAsStringAsync();
            Requests.Add((request.Method.Method, request.RequestUri.AbsolutePath, body));
            // Null when the request set no Authorization header.
            Authorizations.Add(request.Headers.Authorization?.ToString());
            var (status, json) = Answer(request.Method.Method, request.RequestUri.AbsolutePath, body);
            // A null answer becomes an empty body rather than the text of a null token.
            return new HttpResponseMessage(status) { Content = new StringContent(json?.ToString() ?? "", Encoding.UTF8, "application/json") };
        }
    }

    /// <summary>The cloud's App Network: queued actions to hand out, cache syncs and closed actions.</summary>
    public class FakeCloud : FakeHttp
    {
        /// <summary>
        /// Read live on each /actions/queued call, so actions added after construction but before
        /// the run are handed out.
        /// </summary>
        public JArray Queued { get; } = new JArray();

        public FakeCloud()
        {
            // Routes by path suffix. A cache/sync answer holds one Success status per element of
            // the posted array, so three records give three statuses. The JToken cast gives the
            // three tuple branches of the conditional a common type.
            Answer = (method, path, body) =>
                path.EndsWith("/actions/queued") ? (HttpStatusCode.OK, new JObject { ["Data"] = Queued })
                : path.EndsWith("/cache/sync") ? (HttpStatusCode.OK, new JArray(JArray.Parse(body).Select(_ => new JObject { ["status"] = "Success" })))
                : (HttpStatusCode.OK, (JToken)new JObject());
        }

        /// <summary>
        /// Re-parsed from the recorded bodies each time the sequence is enumerated.
        /// </summary>
        public IEnumerable<(string Path, JArray Body)> CacheSyncs =>
            Requests.Where(r => r.Path.EndsWith("/cache/sync")).Select(r => (r.Path, JArray.Parse(r.Body)));

        /// <summary>
        /// A closed action is recognised as a PUT under /appnetwork/actions/, with its body parsed
        /// as an object.
        /// </summary>
        public IEnumerable<(string Path, JObject Body)> ClosedActions =>
            Requests.Where(r => r.Method == "PUT" && r.Path.StartsWith("/appnetwork/actions/")).Select(r => (r.Path, JObject.Parse(r.Body)));
    }

    /// <summary>
    /// The job context handed to the runner. Service backs the configuration, organization and
    /// service views, System backs the system configuration, and Connection backs the connection
    /// configuration.
    /// </summary>
    public class VistaJobContext : IServiceJobContext, IDisposable
    {
        /// <summary>Where the job's change detectors keep their SQLite files.</summary>
        public string DbFolder => Path.Combine(Path.GetTempPath(), "vista_" + JobId.ToString("N"));

        public ServiceConfigurationBase Service { get; set; }
        public SystemConfiguration System { get; set; }
        public IConfigurableConnection Connection { get; set; }
        public IContainer Container { get; set; }
        /// <summary>
        /// A fresh id per context, which also names DbFolder, so each context gets a folder of its
        /// own.
        /// </summary>
        public Guid JobId { get; } = Guid.NewGuid();
        public IConfigurable ConfigurationProvider => Service;
        public IOrganizationContext OrganizationContext => Service;
        public IServiceContext ServiceContext => Service;
        /// <summary>The job's run configuration (none unless a test sets one).</summary>
        public IConfigurable JobRunConfigurationProvider { get; set; }
        public IConfigurable JobSystemConfigurationProvider => System;
        public IConfigurableConnection JobConnectionConfigurationProvider => Connection;
        public IContainer GetContainer() => Container;
        /// <summary>
        /// The container is returned as the lifetime scope, so scopes begun from it are children of
        /// the job container.
        /// </summary>
        public ILifetimeScope GetLifetimeScope() => Container;

        public void Dispose()
        {
            // The container is disposed first, then the folder is removed recursively. The Exists
            // check lets a job that never created the folder dispose without error.
            Container?.Dispose();
            if (Directory.Exists(DbFolder))
                Directory.Delete(DbFolder, true);
        }
    }

    /// <summary>
    /// Builds the container of one job as the Connector Service's ServiceRunner.GetContainerAsync
    /// does (runner, job context, logger, token, configurations, API communicator, typed configs,
    /// the part's startup, then the service collection populated into Autofac), plus the cloud's
    /// named clients "AppNetwork" and "VelrilinPortal" and IOrganizationContext.
    /// </summary>
    public static class VistaJob
    {
        /// <summary>
        /// The assembly of the Vista part; the runner types and the startup are found in it by
        /// reflection.
        /// </summary>
        public static readonly Assembly Part = typeof(VistaPartnerLibraryStartup).Assembly;

        public static IEnumerable<string> ServiceNames =>
            Part.GetTypes().Select(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName).Where(n => n != null);

        /// <summary>
        /// Single throws unless exactly one type in the part carries that service name.
        /// </summary>
        public static Type RunnerType(string serviceName) =>
            Part.GetTypes().Single(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName == serviceName);

        /// <summary>
        /// A service configuration of the given type with every section present (nothing enabled),
        /// as the cloud sends one: the v1 writers read each ApiConfig section in their constructor.
        /// </summary>
        public static JObject FullConfig(Type configType) => JObject.FromObject(Fill(Activator.CreateInstance(configType), 0));

        /// <summary>
        /// Gives each null, writable, non-indexed property of a plain class type a new instance,
        /// recursing into it; a plain class here means not string, array, abstract or generic, and
        /// having a parameterless constructor. Generic types such as lists stay null, and
        /// properties already set are left alone. The depth check stops at 4, so at most four
        /// levels are created below the root, and a type that contains itself cannot recurse
        /// without end.
        /// </summary>
        private static object Fill(object value, int depth)
        {
            foreach (var property in value.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                var type = property.PropertyType;
                if (depth < 4 && type.IsClass && type != typeof(string) && !type.IsArray && !type.IsAbstract && !type.IsGenericType
                    && type.GetConstructor(Type.EmptyTypes) != null && property.GetValue(value) == null)
                    property.SetValue(value, Fill(Activator.CreateInstance(type), depth + 1));
            }
            return value;
        }

        /// <summary>The Vista system configuration: the database (no server answers at 127.0.0.1:1) and company 1.</summary>
        public static JObject SystemConfig(string connectionString = "Server=127.0.0.1,1;Database=Viewpoint;Connect Timeout=1;User ID=u;Password=p") =>
            JObject.FromObject(new
            {
                ConnectionString = connectionString,
                CompanyGroupConfigs = new { DefaultCompanies = new[] { 1 } },
                SystemInterfaceConfig = new { BaseVelrilinUrl = "http://cloud.test/api2/" }
            });

        public static async Task<VistaJobContext> BuildAsync(string serviceName, object config, JObject systemConfig, FakeCloud cloud,
            IConfigurableConnection connection = null)
        {
            // Organization 42, service 3 and system 7 are fixed. Both configurations are kept as
            // JSON strings and deserialized on demand.
            var context = new VistaJobContext
            {
                Service = new ServiceConfigurationBase
                {
                    Configuration = JObject.FromObject(config).ToString(),
                    Organization = new Organization { Id = 42, UrlPart = "acme" },
                    Service = new Service { Id = 3, ServiceName = serviceName, SystemId = 7 }
                },
                System = new SystemConfiguration { Configuration = systemConfig.ToString() },
                Connection = connection
            };
            var runnerType = RunnerType(serviceName);
            // The logger is created for the runner type.
            var logger = new Logger(runnerType);
            var builder = new ContainerBuilder();
            var services = new ServiceCollection();
            services.AddHttpClient();
            // Clients made from these names, and the communicator and explorer client below, all
            // send through this one FakeCloud. Its Requests list therefore holds the job's whole
            // cloud traffic.
            foreach (var name in new[] { "AppNetwork", "VelrilinPortal" })
                services.AddHttpClient(name, c => c.BaseAddress = new Uri("http://cloud.test/")).ConfigurePrimaryHttpMessageHandler(() => cloud);

            builder.RegisterType(runnerType).As<IServiceRunner>().AsSelf();
            builder.RegisterInstance(context).As<IServiceJobContext>().AsSelf();
            builder.RegisterInstance(logger).As<ILogger>();
            builder.Register(c => CancellationToken.None).As<CancellationToken>();
            builder.Register(c => context.JobId).As<Guid>();
            builder.RegisterInstance(context.Service).As<ServiceConfigurationBase>().As<IOrganizationContext>();
            builder.RegisterInstance(new ServiceRunnerJobLog()).As<ServiceRunnerJobLog>();
            // The API communicator gets its own HttpClient over the same FakeCloud handler, with a
            // root URL of its own.
            builder.RegisterInstance(new PriviNiaApiCommunicator(new HttpClient(cloud), new ApiCredentialsConfig { RootUrl = "http://cloud.service.test/", Username = "u", Password = "p" }, logger))
                .AsSelf().AsImplementedInterfaces();
            builder.RegisterInstance(context.System).As<SystemConfiguration>();
            var attribute = runnerType.GetCustomAttribute<ServiceRunnerAttribute>();
            // The runner's attribute names the schema types. Each configuration is deserialized
            // from the context's JSON into its schema type and registered as that type.
            builder.RegisterInstance(context.Service.ConfigurationAs(attribute.ConfigSchemaType)).As(attribute.ConfigSchemaType);
            builder.RegisterInstance(context.System.ConfigurationAs(attribute.SystemSchemaType)).As(attribute.SystemSchemaType);

            // Exactly one startup type must exist in the part, or Single throws.
            var startup = (IPartnerLibraryStartupWithMicrosoftDI)Activator.CreateInstance(
                Part.GetTypes().Single(t => typeof(IPartnerLibraryStartupWithMicrosoftDI).IsAssignableFrom(t)));
            await startup.ConfigureServicesAsync(builder, services, context);
            // The explorer client of the startup talks to the cloud stand-in too.
            services.AddHttpClient<Velrilin.Core.IAppNetworkExplorerClient, Velrilin.Core.AppNetworkExplorerClient>().ConfigurePrimaryHttpMessageHandler(() => cloud);

            // Populate runs after the startup and after the explorer client is added, so their
            // service registrations are included. Descriptors are registered in order and Autofac
            // resolves the last default registration, so the explorer client added here wins over
            // any one added by the startup.
            Populate(builder, services);
            context.Container = builder.Build();
            return context;
        }

        /// <summary>Runs the job's runner with the change detectors' files in a folder of their own.</summary>
        public static async Task<IServiceRunner> RunAsync(VistaJobContext context)
        {
            var runner = context.Container.Resolve<IServiceRunner>();
            // SqliteDbLocation points the change detectors at this job's DbFolder only while the
            // runner runs. The finally block clears it even when the run throws.
            Environment.SetEnvironmentVariable("SqliteDbLocation", context.DbFolder);
            try
            {
                await runner.RunAsync();
            }
            finally
            {
                Environment.SetEnvironmentVariable("SqliteDbLocation", null);
            }
            // The runner is returned so a test can inspect it after the run.
            return runner;
        }

        /// <summary>The connector's builder.Populate(serviceCollection) (Autofac.Extensions.DependencyInjection).</summary>
        private static void Populate(ContainerBuilder builder, IServiceCollection services)
        {
            // The provider is created for whichever scope resolves it, so service factories see
            // the scoped services of that scope. ExternallyOwned keeps Autofac from tracking it
            // for disposal.
            builder.Register(c => new ScopeProvider(c.Resolve<ILifetimeScope>())).As<System.IServiceProvider>().ExternallyOwned();
            builder.Register(c => new ScopeFactory(c.Resolve<ILifetimeScope>())).As<IServiceScopeFactory>();
            foreach (var d in services)
            {
                // Instances are shared as given, and factories are called with an IServiceProvider
                // from the resolving context. Open generics go through RegisterGeneric, and
                // anything else registers its implementation type. Each lifetime is mapped by
                // Life.
                if (d.ImplementationInstance != null)
                    builder.RegisterInstance(d.ImplementationInstance).As(d.ServiceType);
                else if (d.ImplementationFactory != null)
                    builder.RegisterComponent(Life(RegistrationBuilder.ForDelegate(d.ServiceType, (c, p) => d.ImplementationFactory(c.Resolve<System.IServiceProvider>())).As(d.ServiceType), d.Lifetime).CreateRegistration());
                else if (d.ServiceType.IsGenericTypeDefinition)
                    Life(builder.RegisterGeneric(d.ImplementationType).As(d.ServiceType), d.Lifetime);
                else
                    Life(builder.RegisterType(d.ImplementationType).As(d.ServiceType), d.Lifetime);
            }
        }

        /// <summary>
        /// Singleton maps to one shared instance and Scoped to one instance per lifetime scope.
        /// Anything else, such as Transient, gets a new instance per resolve.
        /// </summary>
        private static IRegistrationBuilder<T, A, S> Life<T, A, S>(IRegistrationBuilder<T, A, S> registration, ServiceLifetime lifetime) =>
            lifetime == ServiceLifetime.Singleton ? registration.SingleInstance()
            : lifetime == ServiceLifetime.Scoped ? registration.InstancePerLifetimeScope()
            : registration.InstancePerDependency();

        private class ScopeProvider : System.IServiceProvider
        {
            private readonly ILifetimeScope _scope;
            public ScopeProvider(ILifetimeScope scope) => _scope = scope;
            /// <summary>
            /// ResolveOptional returns null for an unregistered type instead of throwing, as
            /// GetService callers expect.
            /// </summary>
            public object GetService(Type serviceType) => _scope.ResolveOptional(serviceType);
        }

        private class ScopeFactory : IServiceScopeFactory
        {
            private readonly ILifetimeScope _scope;
            public ScopeFactory(ILifetimeScope scope) => _scope = scope;
            /// <summary>
            /// Each scope is a new child lifetime scope of the scope the factory was resolved from.
            /// </summary>
            public IServiceScope CreateScope() => new Scope(_scope.BeginLifetimeScope());
        }

        private class Scope : IServiceScope
        {
            private readonly ILifetimeScope _scope;
            public Scope(ILifetimeScope scope) => _scope = scope;
            /// <summary>
            /// A new provider wrapper on each access, all over the same child scope.
            /// </summary>
            public System.IServiceProvider ServiceProvider => new ScopeProvider(_scope);
            /// <summary>
            /// Disposing the scope disposes what was resolved within it.
            /// </summary>
            public void Dispose() => _scope.Dispose();
        }
    }
}
