/*
 * Recreates the connector's job and command wiring for the Selrotix partner library. SelrotixCloud
 * is the same recording loopback HTTP listener as LocalCloud, except that any path ending in
 * "api/token" gets the fixed token. SelrotixServiceDatabase makes the process's connection string
 * collection writable, adds PartialConnectionString and builds both database contexts' models
 * ahead of use. SelrotixJob.Build registers a runner, a SelrotixJobContext and shared job id,
 * service, system and config objects, and lets every IPartnerLibraryStartup in the assembly add
 * registrations; only then does it build the container and hand it back to the context.
 * BuildCommand wires system commands with SelrotixCommandContext.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Commands;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix;

namespace PriviNia.Tests.SelrotixPart
{
    /// <summary>The cloud API on 127.0.0.1: records each request and answers through a handler.</summary>
    public sealed class SelrotixCloud : IDisposable
    {
        public class Request
        {
            public string Method, Path;
            public byte[] Body;
            public string Text => Encoding.UTF8.GetString(Body);

            /// <summary>The objects of an uploaded items.json.zip (the multipart body's one file).</summary>
            public JArray UploadedItems()
            {
                // As in LocalCloud, a single-byte encoding keeps string offsets equal to byte
                // offsets into Body.
                var text = Encoding.GetEncoding("ISO-8859-1").GetString(Body);
                var boundary = text.Substring(0, text.IndexOf("\r\n", StringComparison.Ordinal));
                var start = text.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4;
                var end = text.LastIndexOf("\r\n" + boundary, StringComparison.Ordinal);
                // The slice runs from just after the first part's headers to just before the CRLF
                // of the closing delimiter.
                using (var zip = new ZipArchive(new MemoryStream(Body, start, end - start)))
                using (var reader = new StreamReader(zip.GetEntry("0.json").Open()))
                    return JArray.Parse(reader.ReadToEnd());
            }
        }

        private readonly HttpListener _listener = new HttpListener();
        public Func<Request, string> Handler { get; set; } = r => "";
        /// <summary>
        /// A concurrent queue because Serve enqueues from a pool thread while a fact reads.
        /// </summary>
        public ConcurrentQueue<Request> Requests { get; } = new ConcurrentQueue<Request>();
        public string Root { get; }

        public SelrotixCloud()
        {
            // Port 0 makes the OS choose a free port, and the probe is released so HttpListener
            // can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Root);
            _listener.Start();
            // Serve runs unawaited until Dispose closes the listener.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // A closed listener throws here, and that ends the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                var request = new Request { Method = context.Request.HttpMethod, Path = context.Request.Url.PathAndQuery, Body = body.ToArray() };
                Requests.Enqueue(request);
                // Any path ending in "api/token", such as one under "service/", gets a fixed
                // access token without reaching Handler. A null from Handler becomes an empty
                // body.
                var bytes = Encoding.UTF8.GetBytes(request.Path.EndsWith("api/token") ? "{\"access_token\":\"t\"}" : Handler(request) ?? "");
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Matches on the exact method and a substring of path and query, in arrival order. The
        /// download facts pass the processor prefix.
        /// </summary>
        public Request[] Where(string method, string pathPart) => Requests.Where(r => r.Method == method && r.Path.Contains(pathPart)).ToArray();

        public void Dispose() => _listener.Close();
    }

    /// <summary>
    /// The service database contexts take their connection from the connector's
    /// PartialConnectionString; for the time of a test one is set in the process's configuration
    /// (tests run one at a time), and the models are built for SQL Server 2008 without a server.
    /// </summary>
    public sealed class SelrotixServiceDatabase : IDisposable
    {
        public SelrotixServiceDatabase()
        {
            var connectionStrings = ConfigurationManager.ConnectionStrings;
            // The collection is read-only once loaded. The private flag is looked up first as
            // "bReadOnly" on ConfigurationElementCollection, then as "readOnly" on
            // ConfigurationElement.
            var readOnly = typeof(ConfigurationElementCollection).GetField("bReadOnly", BindingFlags.Instance | BindingFlags.NonPublic)
                           ?? typeof(ConfigurationElement).GetField("readOnly", BindingFlags.Instance | BindingFlags.NonPublic);
            // Clearing the flag is what lets the Add below succeed.
            readOnly.SetValue(connectionStrings, false);
            // Points at port 1 on loopback with a one-second connect timeout and an empty catalog.
            // A connection attempt therefore gives up within about a second instead of waiting.
            connectionStrings.Add(new ConnectionStringSettings("PartialConnectionString", "Data Source=127.0.0.1,1;Connect Timeout=1;Initial Catalog="));
            // Null initializers stop Entity Framework from checking or creating a database when a
            // context is first used.
            Database.SetInitializer<ViewpointContext>(null);
            Database.SetInitializer<AccountDbContext>(null);
            // DbProviderInfo names the SqlClient provider and the manifest token directly, so
            // building a model does not need to ask a server for them.
            var sqlServer = new DbProviderInfo("System.Data.SqlClient", "2008");
            // Creating and disposing one instance of each context builds its model up front, and
            // Entity Framework caches a model per context type.
            new DbContextInfo(typeof(ViewpointContext), sqlServer).CreateInstance().Dispose();
            new DbContextInfo(typeof(AccountDbContext), sqlServer).CreateInstance().Dispose();
        }

        /// <summary>
        /// Only the added entry is removed; the collection's read-only flag stays cleared.
        /// </summary>
        public void Dispose() => ConfigurationManager.ConnectionStrings.Remove("PartialConnectionString");
    }

    /// <summary>The job context that the connector gives a job (ServiceRunnerJobContext's values).</summary>
    public class SelrotixJobContext : IServiceJobContext
    {
        /// <summary>
        /// One ServiceConfigurationBase serves as the configuration provider, the organization
        /// context and the service context.
        /// </summary>
        private readonly ServiceConfigurationBase _configuration;

        public SelrotixJobContext(ServiceConfigurationBase configuration, ServiceRunnerJobLog jobLog, SystemConfiguration system, Guid jobId)
        {
            _configuration = configuration;
            JobRunConfigurationProvider = jobLog;
            JobSystemConfigurationProvider = system;
            JobId = jobId;
        }

        public Guid JobId { get; }
        public IConfigurable ConfigurationProvider => _configuration;
        public IOrganizationContext OrganizationContext => _configuration;
        public IServiceContext ServiceContext => _configuration;
        public IConfigurable JobRunConfigurationProvider { get; }
        public IConfigurable JobSystemConfigurationProvider { get; }
        /// <summary>
        /// Jobs built here get no connection configuration.
        /// </summary>
        public IConfigurableConnection JobConnectionConfigurationProvider => null;
        /// <summary>
        /// SelrotixJob.Build sets this after the container is built. Until then, GetContainer and
        /// GetLifetimeScope return null.
        /// </summary>
        public IContainer Container { get; set; }
        public IContainer GetContainer() => Container;
        public ILifetimeScope GetLifetimeScope() => Container;
    }

    /// <summary>
    /// Has the same shape as CommandContext in the Sage300Cre host. BuildCommand registers it as an
    /// open generic and fills its constructor from the container.
    /// </summary>
    public class SelrotixCommandContext<TRequest, TSystemConfig> : ISystemCommandContext<TRequest, TSystemConfig>
    {
        public SelrotixCommandContext(SystemConfiguration systemConfiguration, TRequest request = default, TSystemConfig systemConfig = default)
        {
            SystemConfiguration = systemConfiguration;
            Request = request;
            SystemConfig = systemConfig;
        }

        public SystemConfiguration SystemConfiguration { get; }
        public IOrganizationContext SubscriberContext => null;
        public TRequest Request { get; }
        public TSystemConfig SystemConfig { get; }
    }

    /// <summary>Builds a job's or a system command's container as the Connector Service does.</summary>
    public static class SelrotixJob
    {
        /// <summary>
        /// The assembly that holds ViewpointContext is the one searched for runners, startups and
        /// the system attribute.
        /// </summary>
        public static readonly Assembly Part = typeof(ViewpointContext).Assembly;
        public static readonly Organization Organization = new Organization { Id = 7, OrganizationName = "Acme Builders", UrlPart = "acme" };

        public static Type RunnerType(string name) => Part.GetTypes().Single(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName == name);

        public static PriviNiaApiCommunicator Api(SelrotixCloud cloud) => new PriviNiaApiCommunicator(new HttpClient(),
            new ApiCredentialsConfig { Username = "u", Password = "p", RootUrl = (cloud?.Root ?? "http://127.0.0.1:9/") + "service/" }, new Logger(typeof(SelrotixJob)));

        /// <summary>
        /// The service's SystemId 12 matches the System_Id 12 set by System, which ties the service
        /// to that system configuration.
        /// </summary>
        public static ServiceConfigurationBase Service(string name, object config) => new ServiceConfigurationBase
        {
            Organization = Organization, Organization_Id = Organization.Id,
            Service = new Service { Id = 3, ServiceName = name, SystemId = 12 },
            Configuration = JsonConvert.SerializeObject(config)
        };

        public static SystemConfiguration System(object config) => new SystemConfiguration
        {
            Organization = Organization, Organization_Id = Organization.Id, System_Id = 12, Configuration = JsonConvert.SerializeObject(config)
        };

        /// <summary>The registrations of ServiceRunner.GetContainerAsync, then the library's startup.</summary>
        public static IContainer Build(string name, object config, object systemConfig, SelrotixCloud cloud = null)
        {
            var type = RunnerType(name);
            var jobId = Guid.NewGuid();
            var service = Service(name, config);
            var system = System(systemConfig);
            // The job log, the context and the Guid registration all carry this one jobId.
            // Sage300CreJob, by contrast, registers a fresh Guid for every resolution.
            var jobLog = new ServiceRunnerJobLog { JobId = jobId, ConfigurationJson = "{}" };
            var jobContext = new SelrotixJobContext(service, jobLog, system, jobId);
            var builder = new ContainerBuilder();
            // AsSelf lets a fact resolve the concrete runner, as the validation fact does to swap
            // its mutator.
            builder.RegisterType(type).As<IServiceRunner>().AsSelf();
            // Registered as itself too, so a component can ask for SelrotixJobContext directly.
            builder.RegisterInstance(jobContext).As<IServiceJobContext>().AsSelf();
            builder.RegisterInstance(jobContext.OrganizationContext).As<IOrganizationContext>();
            builder.RegisterInstance(new Logger(type)).As<ILogger>();
            builder.Register(c => CancellationToken.None).As<CancellationToken>();
            builder.Register(c => jobId).As<Guid>();
            builder.RegisterInstance(service).As<ServiceConfigurationBase>();
            builder.RegisterInstance(jobLog).As<ServiceRunnerJobLog>();
            builder.RegisterInstance(Api(cloud)).AsSelf().AsImplementedInterfaces();
            builder.RegisterInstance(system).As<SystemConfiguration>();
            var attribute = type.GetCustomAttribute<ServiceRunnerAttribute>();
            // Unlike in Sage300CreJob, the config schema type is registered unconditionally. The
            // system schema type is registered only when the attribute names one.
            builder.RegisterInstance(service.ConfigurationAs(attribute.ConfigSchemaType)).As(attribute.ConfigSchemaType);
            if (attribute.SystemSchemaType != null)
                builder.RegisterInstance(system.ConfigurationAs(attribute.SystemSchemaType)).As(attribute.SystemSchemaType);
            // Every IPartnerLibraryStartup type in the assembly is created through its
            // parameterless constructor, and its ConfigureServicesAsync is waited on
            // synchronously, so its registrations are in the builder before Build. The job context
            // it receives has no container yet.
            foreach (var startup in Part.GetTypes().Where(t => typeof(IPartnerLibraryStartup).IsAssignableFrom(t)))
                ((IPartnerLibraryStartup)Activator.CreateInstance(startup)).ConfigureServicesAsync(builder, jobContext).Wait();
            var container = builder.Build();
            // The context gets the container only now, because the context was registered before
            // the container existed.
            jobContext.Container = container;
            return container;
        }

        /// <summary>The registrations of ServiceRunner.GetContainerForSystemCommand.</summary>
        public static IContainer BuildCommand(Type commandType, object commandData, object systemConfig)
        {
            // Works as in Sage300CreJob.BuildCommand. The assembly attribute names the system
            // config type, and the communicator aims at port 9 on loopback. The anonymous command
            // data becomes the first generic argument of the command's base class.
            var system = Part.GetCustomAttribute<Core.ServiceDatabase.VelrilinSystemAttribute>();
            var systemConfiguration = System(systemConfig);
            var builder = new ContainerBuilder();
            builder.RegisterType(commandType).AsSelf();
            builder.RegisterInstance(systemConfiguration).As<SystemConfiguration>();
            builder.RegisterInstance(Api(null)).AsSelf().AsImplementedInterfaces();
            // Resolving a command builds SelrotixCommandContext<TRequest, TSystemConfig> from the
            // system configuration, typed config and request registered around it.
            builder.RegisterGeneric(typeof(SelrotixCommandContext<,>)).AsImplementedInterfaces().AsSelf();
            builder.RegisterInstance(systemConfiguration.ConfigurationAs(system.ConfigType)).AsImplementedInterfaces().AsSelf();
            builder.RegisterInstance(JObject.FromObject(commandData).ToObject(commandType.BaseType.GetGenericArguments()[0])).AsImplementedInterfaces().AsSelf();
            return builder.Build();
        }
    }
}
