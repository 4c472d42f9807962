/*
 * Hosts a job in-process as the connector service would. LocalCloud puts an HttpListener on a free
 * loopback port, records every request and answers through a caller-given handler.
 * LocalClientFactory points every named HttpClient at it. ConnectorHost registers a fixed
 * organization, service configuration, job context, logger and API communicator in an Autofac
 * builder, then lets the library's startup add its own registrations. Tests call BuildAsync to
 * resolve services, or RunAsync to build, run the resolved IServiceRunner and dispose.
 * JobContext.Container is assigned only after Build, so GetContainer returns null while the
 * startup runs.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using Newtonsoft.Json;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.GenericConnector;

namespace PriviNia.Tests.GenericConnectorPart
{
    /// <summary>The cloud API and AppNetwork on 127.0.0.1: records each request, answers through a handler.</summary>
    public sealed class LocalCloud : IDisposable
    {
        /// <summary>
        /// A snapshot of one received request. The body is copied out before the response is sent,
        /// so it stays readable after the connection closes.
        /// </summary>
        public class Request
        {
            public string Method, Path, Authorization;
            public byte[] Body;
            /// <summary>
            /// The body is decoded as UTF-8 each time this property is read.
            /// </summary>
            public string Text => Encoding.UTF8.GetString(Body);
        }

        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// The handler supplies status and body for every path except the token path; a null body
        /// is sent as empty.
        /// </summary>
        private readonly Func<Request, (int Status, string Body)> _handler;
        /// <summary>
        /// ConcurrentQueue is used because Serve enqueues on a pool thread while the test thread
        /// reads.
        /// </summary>
        public ConcurrentQueue<Request> Requests { get; } = new ConcurrentQueue<Request>();
        public string Root { get; }

        public LocalCloud(Func<Request, (int Status, string Body)> handler)
        {
            _handler = handler;
            // Binding to port 0 lets the OS choose a free port. The probe is stopped right away so
            // the HttpListener can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // HttpListener prefixes must end with '/', so Root keeps the trailing slash, and
            // callers append paths without a leading one.
            Root = $"http://127.0.0.1:{((IPEndPoint) probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Root);
            _listener.Start();
            // The serve loop is started without being awaited, so the constructor returns as soon
            // as the listener is accepting.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Dispose closes the listener, which makes the pending GetContextAsync throw; that
                // ends the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                var request = new Request { Method = context.Request.HttpMethod, Path = context.Request.Url.PathAndQuery, Authorization = context.Request.Headers["Authorization"], Body = body.ToArray() };
                // Token requests are recorded too, so a test asserting an empty queue also proves
                // that no token was fetched.
                Requests.Enqueue(request);
                // The token endpoint always gets a fixed bearer token, so handlers never need to
                // cover authentication.
                var (status, text) = request.Path == "/partner/api/token" ? (200, "{\"access_token\":\"t\"}") : _handler(request);
                var bytes = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Path includes the query string, so a prefix such as
        /// "/service/api/Upload?organizationId=7" also checks the query.
        /// </summary>
        public Request[] Where(string method, string pathStart) => Requests.Where(r => r.Method == method && r.Path.StartsWith(pathStart)).ToArray();

        public void Dispose() => _listener.Close();
    }

    /// <summary>Every named client goes to the local cloud.</summary>
    public class LocalClientFactory : IHttpClientFactory
    {
        private readonly string _root;
        public LocalClientFactory(string root) => _root = root;
        /// <summary>
        /// The client name is ignored, and a new client with the local base address is returned on
        /// each call.
        /// </summary>
        public HttpClient CreateClient(string name) => new HttpClient { BaseAddress = new Uri(_root) };
    }

    public class JobContext : IServiceJobContext
    {
        public ServiceConfigurationBase ServiceConfiguration { get; set; }
        public IContainer Container { get; set; }
        public Guid JobId { get; } = Guid.NewGuid();
        /// <summary>
        /// All three context views return the same ServiceConfigurationBase instance.
        /// </summary>
        public IConfigurable ConfigurationProvider => ServiceConfiguration;
        public IOrganizationContext OrganizationContext => ServiceConfiguration;
        public IServiceContext ServiceContext => ServiceConfiguration;
        public IConfigurable JobRunConfigurationProvider => null;
        public IConfigurable JobSystemConfigurationProvider { get; set; }
        public IConfigurableConnection JobConnectionConfigurationProvider => null;
        public IContainer GetContainer() => Container;
        public ILifetimeScope GetLifetimeScope() => Container;
    }

    /// <summary>Builds a job's container as the Connector Service does, with the library's startup.</summary>
    public static class ConnectorHost
    {
        /// <summary>
        /// Fixed organization: Id 7 and UrlPart "acme" appear in the request paths the tests
        /// assert, and OrganizationKey appears in the DataDirect path.
        /// </summary>
        public static readonly Organization Organization = new Organization
        {
            Id = 7, OrganizationName = "Acme Co", UrlPart = "acme", OrganizationKey = Guid.Parse("11111111-2222-3333-4444-555555555555")
        };

        /// <summary>
        /// The communicator gets its own HttpClient rather than one from the factory. Its root ends
        /// in "service/", which is why its calls arrive under "/service/api/".
        /// </summary>
        public static IPriviNiaApiCommunicator Api(LocalCloud cloud) =>
            new PriviNiaApiCommunicator(new HttpClient(), new ApiCredentialsConfig { Username = "u", Password = "p", RootUrl = cloud.Root + "service/" }, new Logger(typeof(ConnectorHost)));

        public static async Task<IContainer> BuildAsync(Type runnerType, object config, LocalCloud cloud, object systemConfig = null)
        {
            // The job config is stored as serialized JSON, as the service keeps it. Id 21
            // reappears as service_instance_id in the cache writer requests.
            var serviceConfiguration = new ServiceConfigurationBase
            {
                Id = 21, Configuration = JsonConvert.SerializeObject(config), Organization = Organization,
                Service = new Service { Id = 3, ServiceName = runnerType.Name }
            };
            var jobContext = new JobContext
            {
                ServiceConfiguration = serviceConfiguration,
                JobSystemConfigurationProvider = systemConfig == null ? null : new SystemConfiguration { Configuration = JsonConvert.SerializeObject(systemConfig), Organization = Organization }
            };
            var builder = new ContainerBuilder();
            // The runner is registered both as IServiceRunner and as itself, so tests can resolve
            // it either way.
            builder.RegisterType(runnerType).As<IServiceRunner>().AsSelf();
            builder.RegisterInstance(jobContext).As<IServiceJobContext>().AsSelf();
            builder.RegisterInstance(jobContext.OrganizationContext).As<IOrganizationContext>();
            builder.RegisterInstance(new Logger(runnerType)).As<ILogger>();
            builder.Register(c => CancellationToken.None).As<CancellationToken>();
            builder.Register(c => jobContext.JobId).As<Guid>();
            builder.RegisterInstance(serviceConfiguration).As<ServiceConfigurationBase>();
            builder.RegisterInstance(Api(cloud)).AsSelf().AsImplementedInterfaces();
            builder.RegisterInstance(new LocalClientFactory(cloud.Root)).As<IHttpClientFactory>();
            // The startup runs after the base registrations. With Autofac's default of the last
            // registration winning, any service it registers again replaces these.
            await new GenericConnectorStartup().ConfigureServicesAsync(builder, jobContext);
            jobContext.Container = builder.Build();
            return jobContext.Container;
        }

        public static async Task RunAsync(Type runnerType, object config, LocalCloud cloud, object systemConfig = null)
        {
            // The container, and with it every instance it owns, is disposed once the run
            // completes.
            using (var container = await BuildAsync(runnerType, config, cloud, systemConfig))
            {
                await container.Resolve<IServiceRunner>().RunAsync();
            }
        }

        public static string TempDir()
        {
            // Each call makes a new uniquely named folder under the temp path; nothing here
            // deletes it.
            var dir = Path.Combine(Path.GetTempPath(), "gc015_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
