/*
 * Hosts SeltaZa jobs in tests the way the connector would. LocalServer is an HttpListener on a
 * free loopback port: it records each request, answers token requests itself and passes everything
 * else to a handler. SeltaZaJob finds a runner type by its ServiceRunner name and builds a service
 * configuration for organization 7. It registers these in an Autofac container, together with
 * JobContext, a logger, the job id, an API communicator rooted at the server's service/ path and
 * the runner's typed configuration. RunAsync builds that container, resolves and runs the runner,
 * then disposes the container; TempDir gives each test its own output directory.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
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
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.SeltaZa;

namespace PriviNia.Tests.SeltaZaPart
{
    /// <summary>An HTTP server on 127.0.0.1 (the cloud API, or a Spectrum web service): records each request, answers through a handler.</summary>
    public sealed class LocalServer : IDisposable
    {
        /// <summary>
        /// Filled once per received request by Serve. Text holds the whole request body read as a
        /// string.
        /// </summary>
        public class Request
        {
            public string Method, Path, SoapAction, Text;
        }

        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Called for every request whose path does not end in /token. A null body is sent as an
        /// empty one.
        /// </summary>
        private readonly Func<Request, (int Status, string Body)> _handler;
        /// <summary>
        /// A concurrent queue, because Serve enqueues on a pool thread while the test reads the
        /// queue.
        /// </summary>
        public ConcurrentQueue<Request> Requests { get; } = new ConcurrentQueue<Request>();
        public string Root { get; }

        public LocalServer(Func<Request, (int Status, string Body)> handler)
        {
            _handler = handler;
            // Port 0 lets the OS pick a free port. The probe is stopped before HttpListener binds
            // the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Ends with a slash, which HttpListener prefixes require. The communicator root is
            // built by appending service/ to it.
            Root = $"http://127.0.0.1:{((IPEndPoint) probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Root);
            _listener.Start();
            // Not awaited: the constructor returns once the listener has started, and requests are
            // served in the background.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // After Dispose closes the listener, GetContextAsync throws, and this catch is
                // what ends the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var request = new Request
                {
                    Method = context.Request.HttpMethod, Path = context.Request.Url.PathAndQuery,
                    SoapAction = context.Request.Headers["SOAPAction"], Text = new StreamReader(context.Request.InputStream).ReadToEnd()
                };
                Requests.Enqueue(request);
                // The token reply bypasses the handler, so handlers never need to deal with
                // authentication. The request is still recorded. Because Path includes the query,
                // a token URL with a query string would reach the handler instead.
                var (status, text) = request.Path.EndsWith("/token") ? (200, "{\"access_token\":\"t\"}") : _handler(request);
                var bytes = Encoding.UTF8.GetBytes(text ?? "");
                context.Response.StatusCode = status;
                // A body starting with "<" is sent as UTF-8 XML for SOAP-style handlers. Anything
                // else, including null, is labelled JSON.
                context.Response.ContentType = text != null && text.StartsWith("<") ? "text/xml; charset=utf-8" : "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Closing the listener makes the pending GetContextAsync fail, which stops Serve.
        /// </summary>
        public void Dispose() => _listener.Close();
    }

    /// <summary>
    /// Serves one ServiceConfiguration as the configuration, organization and service context, and
    /// returns null for the run, system and connection providers. Container is assigned only after
    /// Build, so until then both getters return null.
    /// </summary>
    public class JobContext : IServiceJobContext
    {
        public ServiceConfigurationBase ServiceConfiguration { get; set; }
        public IContainer Container { get; set; }
        public Guid JobId { get; } = Guid.NewGuid();
        public IConfigurable ConfigurationProvider => ServiceConfiguration;
        public IOrganizationContext OrganizationContext => ServiceConfiguration;
        public IServiceContext ServiceContext => ServiceConfiguration;
        public IConfigurable JobRunConfigurationProvider => null;
        public IConfigurable JobSystemConfigurationProvider => null;
        public IConfigurableConnection JobConnectionConfigurationProvider => null;
        public IContainer GetContainer() => Container;
        public ILifetimeScope GetLifetimeScope() => Container;
    }

    /// <summary>Builds a SeltaZa job's container as the Connector Service does (the library has no startup).</summary>
    public static class SeltaZaJob
    {
        /// <summary>
        /// The assembly holding SeltaZaObjectProcessor, scanned for runner types.
        /// </summary>
        public static readonly Assembly Part = typeof(SeltaZaObjectProcessor).Assembly;

        public static Type RunnerType(string name) =>
            Part.GetTypes().Single(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName == name);

        /// <summary>
        /// A null config becomes "{}". Organization 7 shows up in the request paths the tests
        /// check.
        /// </summary>
        public static ServiceConfigurationBase Configuration(string name, object config) => new ServiceConfigurationBase
        {
            Id = 21, Configuration = JsonConvert.SerializeObject(config ?? new object()),
            Organization = new Organization { Id = 7, OrganizationName = "Acme Co", UrlPart = "acme" },
            Service = new Service { Id = 3, ServiceName = name, SystemId = 4 }
        };

        public static IPriviNiaApiCommunicator Api(LocalServer cloud) =>
            new PriviNiaApiCommunicator(new HttpClient(), new ApiCredentialsConfig { Username = "u", Password = "p", RootUrl = cloud.Root + "service/" }, new Logger(typeof(SeltaZaJob)));

        public static IContainer Build(string name, object config, LocalServer cloud)
        {
            var runnerType = RunnerType(name);
            var serviceConfiguration = Configuration(name, config);
            var jobContext = new JobContext { ServiceConfiguration = serviceConfiguration };
            var builder = new ContainerBuilder();
            // Registered both as IServiceRunner and as its own type.
            builder.RegisterType(runnerType).As<IServiceRunner>().AsSelf();
            builder.RegisterInstance(jobContext).As<IServiceJobContext>().AsSelf();
            // Registers the same configuration object again under IOrganizationContext for
            // constructors that ask for that interface.
            builder.RegisterInstance(jobContext.OrganizationContext).As<IOrganizationContext>();
            builder.RegisterInstance(new Logger(runnerType)).As<ILogger>();
            builder.Register(c => CancellationToken.None).As<CancellationToken>();
            // Every constructor asking for a Guid gets this job's id.
            builder.Register(c => jobContext.JobId).As<Guid>();
            builder.RegisterInstance(serviceConfiguration).As<ServiceConfigurationBase>();
            // One communicator instance serves requests for its concrete type and for each of its
            // interfaces.
            builder.RegisterInstance(Api(cloud)).AsSelf().AsImplementedInterfaces();
            var attribute = runnerType.GetCustomAttribute<ServiceRunnerAttribute>();
            // The configuration is converted to the attribute's ConfigSchemaType and registered
            // under that type, so a runner can take its typed config in its constructor.
            builder.RegisterInstance(serviceConfiguration.ConfigurationAs(attribute.ConfigSchemaType)).As(attribute.ConfigSchemaType);
            // Stored on the job context so GetContainer and GetLifetimeScope return the container
            // the runner came from.
            jobContext.Container = builder.Build();
            return jobContext.Container;
        }

        public static async Task RunAsync(string name, object config, LocalServer cloud)
        {
            // The container is disposed after the run, including when the run throws.
            using (var container = Build(name, config, cloud))
            {
                await container.Resolve<IServiceRunner>().RunAsync();
            }
        }

        public static string TempDir()
        {
            // A fresh uniquely named directory under the temp path. Nothing here deletes it.
            var dir = Path.Combine(Path.GetTempPath(), "sz014_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
