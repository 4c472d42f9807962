/*
 * Runs one connector job in a test against in-memory fakes. FakeHttp records HTTP requests and
 * answers them through a replaceable delegate. FakeCloud uses it to hand out queued actions and
 * acknowledge cache syncs, and FakeDataExchange serves SOAP on a loopback port.
 * SpectrumJob.BuildAsync registers the job's services and points the named cloud clients at the
 * FakeCloud handler. RunAsync then resolves the runner with SqliteDbLocation set to the job's own
 * temp folder. The context's Dispose releases the container and deletes that folder, so the order
 * is BuildAsync, RunAsync, then Dispose.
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
using Velrilin.Attachments.Spectrum;

namespace PriviNia.Tests.SpectrumAttachments
{
    /// <summary>An HTTP server in memory: records each request and answers it through Answer.</summary>
    public class FakeHttp : HttpMessageHandler
    {
        /// <summary>
        /// Entries are added in arrival order, and Authorizations is filled in step, so index i of
        /// both lists describes the same request.
        /// </summary>
        public List<(string Method, string Path, string Body)> Requests { get; } = new List<(string, string, string)>();
        public List<string> Authorizations { get; } = new List<string>();
        /// <summary>
        /// The delegate receives the method, the absolute path and the body, which is null for a
        /// request without content; by default every request gets 200 with an empty JSON object.
        /// </summary>
        public Func<string, string, string, (HttpStatusCode, JToken)> Answer { get; set; } = (m, p, b) => (HttpStatusCode.OK, new JObject());

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Requests without content, such as a plain GET, are recorded with a null body, and
            // Answer also receives null.
            var body = request.Content == null ? null : await request.Content.ReadAsStringAsync();
            Requests.Add((request.Method.Method, request.RequestUri.AbsolutePath, body));
            // A missing Authorization header is recorded as null rather than skipped, which keeps
            // this list aligned with Requests.
            Authorizations.Add(request.Headers.Authorization?.ToString());
            var (status, json) = Answer(request.Method.Method, request.RequestUri.AbsolutePath, body);
            // A null token from Answer is sent as empty content that is still labelled
            // application/json.
            return new HttpResponseMessage(status) { Content = new StringContent(json?.ToString() ?? "", Encoding.UTF8, "application/json") };
        }
    }

    /// <summary>The cloud's App Network: queued actions to hand out, cache syncs and closed actions.</summary>
    public class FakeCloud : FakeHttp
    {
        /// <summary>
        /// Every queued-actions reply wraps this same array and never drains it, so items added at
        /// any time appear in each later reply.
        /// </summary>
        public JArray Queued { get; } = new JArray();

        public FakeCloud()
        {
            // Replies are chosen by path suffix; a cache sync gets one Success status per element
            // of the posted array, so a body of three items gets three statuses back.
            Answer = (method, path, body) =>
                path.EndsWith("/actions/queued") ? (HttpStatusCode.OK, new JObject { ["Data"] = Queued })
                : path.EndsWith("/cache/sync") ? (HttpStatusCode.OK, new JArray(JArray.Parse(body).Select(_ => new JObject { ["status"] = "Success" })))
                : (HttpStatusCode.OK, (JToken)new JObject());
        }

        /// <summary>
        /// The recorded bodies are parsed again on each enumeration, so the result reflects all
        /// requests made so far.
        /// </summary>
        public IEnumerable<(string Path, JArray Body)> CacheSyncs =>
            Requests.Where(r => r.Path.EndsWith("/cache/sync")).Select(r => (r.Path, JArray.Parse(r.Body)));

        /// <summary>
        /// Only PUT requests whose absolute path starts with /appnetwork/actions/ count as closed
        /// actions.
        /// </summary>
        public IEnumerable<(string Path, JObject Body)> ClosedActions =>
            Requests.Where(r => r.Method == "PUT" && r.Path.StartsWith("/appnetwork/actions/")).Select(r => (r.Path, JObject.Parse(r.Body)));
    }

    /// <summary>
    /// Spectrum's Data Exchange web services on 127.0.0.1: records each SOAP call and answers it
    /// with the returnData rows that Reply gives (error_code, desc, column). The proxies read each
    /// returnData item's element, so the fields sit in one element inside it.
    /// </summary>
    public class FakeDataExchange : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        public string RootUrl { get; }
        public List<(string Path, string SoapAction, string Authorization, string Body)> Calls { get; } = new List<(string, string, string, string)>();
        public Func<string, (string Code, string Desc, string Column)[]> Reply { get; set; } = body => new[] { ("S", "", "") };

        public FakeDataExchange()
        {
            // Binding to port 0 makes the OS choose a free port, and the probe is stopped so that
            // the HttpListener can take that port.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            RootUrl = $"http://127.0.0.1:{port}";
            // Only requests under /ws/ are accepted, and HttpListener requires a prefix to end in
            // a slash.
            _listener.Prefixes.Add(RootUrl + "/ws/");
            _listener.Start();
            // Serve runs in the background for the listener's lifetime, so the constructor returns
            // at once.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Dispose closes the listener, and the catch ends the
                // loop.
                try { context = await _listener.GetContextAsync(); } catch { return; }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
                // The lock is needed because this runs on a background thread while test code may
                // read Calls.
                lock (Calls) Calls.Add((context.Request.Url.AbsolutePath, context.Request.Headers["SOAPAction"], context.Request.Headers["Authorization"], body));
                // The operation is the name of the first request element declared in the types
                // namespace; if nothing matches it is empty, and the reply element is then just
                // "Response".
                var operation = System.Text.RegularExpressions.Regex.Match(body, @"<(\w+) xmlns=""http://www.northgate-is.com/proiv/webservices/types""").Groups[1].Value;
                // Each tuple from Reply becomes its own returnData holding one row; with the
                // default Reply the answer carries a single returnData with code S and empty desc
                // and column.
                var rows = string.Concat(Reply(body).Select(r => $"<returnData><row><error_code>{r.Code}</error_code><desc>{r.Desc}</desc><column>{r.Column}</column></row></returnData>"));
                // The reply element is the operation name plus "Response" in the same namespace,
                // while returnArray resets to the empty namespace.
                var answer = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    $"<{operation}Response xmlns=\"http://www.northgate-is.com/proiv/webservices/types\"><returnArray xmlns=\"\">{rows}</returnArray></{operation}Response></soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                // Closing the response sends it, and requests are handled one at a time in this
                // loop.
                context.Response.Close();
            }
        }

        /// <summary>
        /// Closing the listener makes IsListening false and ends Serve.
        /// </summary>
        public void Dispose() => _listener.Close();
    }

    /// <summary>
    /// Hands the runner its job's configurations, connection and container, and owns the container
    /// once BuildAsync sets it.
    /// </summary>
    public class SpectrumJobContext : IServiceJobContext, IDisposable
    {
        /// <summary>Where the job's change detectors keep their SQLite files.</summary>
        public string DbFolder => Path.Combine(Path.GetTempPath(), "spectrum_" + JobId.ToString("N"));

        public ServiceConfigurationBase Service { get; set; }
        public SystemConfiguration System { get; set; }
        public IConfigurableConnection Connection { get; set; }
        public IContainer Container { get; set; }
        /// <summary>
        /// A fresh id for each context gives every job a DbFolder of its own.
        /// </summary>
        public Guid JobId { get; } = Guid.NewGuid();
        public IConfigurable ConfigurationProvider => Service;
        public IOrganizationContext OrganizationContext => Service;
        public IServiceContext ServiceContext => Service;
        public IConfigurable JobRunConfigurationProvider => null;
        public IConfigurable JobSystemConfigurationProvider => System;
        public IConfigurableConnection JobConnectionConfigurationProvider => Connection;
        public IContainer GetContainer() => Container;
        /// <summary>
        /// The lifetime scope is the root container itself.
        /// </summary>
        public ILifetimeScope GetLifetimeScope() => Container;

        public void Dispose()
        {
            // The container is disposed first so that the components it owns are released before
            // the folder is removed.
            Container?.Dispose();
            // The folder exists only if something created it during the run.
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
    public static class SpectrumJob
    {
        public static readonly Assembly Part = typeof(SpectrumPartnerLibraryStartup).Assembly;

        /// <summary>
        /// Types without the attribute yield null names, which are dropped.
        /// </summary>
        public static IEnumerable<string> ServiceNames =>
            Part.GetTypes().Select(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName).Where(n => n != null);

        /// <summary>
        /// Single throws when no type, or more than one type, carries this service name.
        /// </summary>
        public static Type RunnerType(string serviceName) =>
            Part.GetTypes().Single(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName == serviceName);

        /// <summary>
        /// Builds a system config with one company, AB; callers can override the API root, for
        /// example with FakeDataExchange.RootUrl.
        /// </summary>
        public static JObject SystemConfig(string apiRootUrl = "http://spectrum.test/", string connectionString = "Server=127.0.0.1,1;Connect Timeout=2;User ID=u;Password=p") =>
            JObject.FromObject(new
            {
                ApiRootUrl = apiRootUrl,
                SystemInterfaceConfig = new { BaseVelrilinUrl = "http://cloud.test/api2/" },
                SpectrumCompanyConfigs = new[]
                {
                    new { CompanyCode = "AB", ConnectionString = connectionString, AuthorizationId = "AUTH-1", ApiBearerCredentials = new { ClientId = "c", ClientSecret = "s", UseEnhancedSecurity = false } }
                }
            });

        public static async Task<SpectrumJobContext> BuildAsync(string serviceName, object config, JObject systemConfig, FakeCloud cloud,
            HttpMessageHandler spectrumApi = null, IConfigurableConnection connection = null)
        {
            // The service config is stored as a JSON string and is parsed back through
            // ConfigurationAs.
            var context = new SpectrumJobContext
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
            var logger = new Logger(runnerType);
            var builder = new ContainerBuilder();
            var services = new ServiceCollection();
            // The unnamed default client stays on the normal handler, while both named clients
            // share the cloud instance as their primary handler.
            services.AddHttpClient();
            foreach (var name in new[] { "AppNetwork", "VelrilinPortal" })
                services.AddHttpClient(name, c => c.BaseAddress = new Uri("http://cloud.test/")).ConfigurePrimaryHttpMessageHandler(() => cloud);

            builder.RegisterType(runnerType).As<IServiceRunner>().AsSelf();
            builder.RegisterInstance(context).As<IServiceJobContext>().AsSelf();
            builder.RegisterInstance(logger).As<ILogger>();
            builder.Register(c => CancellationToken.None).As<CancellationToken>();
            builder.Register(c => context.JobId).As<Guid>();
            builder.RegisterInstance(context.Service).As<ServiceConfigurationBase>().As<IOrganizationContext>();
            builder.RegisterInstance(new ServiceRunnerJobLog()).As<ServiceRunnerJobLog>();
            // The communicator also sends through the FakeCloud, so its calls appear in
            // cloud.Requests.
            builder.RegisterInstance(new PriviNiaApiCommunicator(new HttpClient(cloud), new ApiCredentialsConfig { RootUrl = "http://cloud.service.test/", Username = "u", Password = "p" }, logger))
                .AsSelf().AsImplementedInterfaces();
            builder.RegisterInstance(context.System).As<SystemConfiguration>();
            // The attribute supplies the schema types, and each config is deserialized into its
            // type and registered as that type.
            var attribute = runnerType.GetCustomAttribute<ServiceRunnerAttribute>();
            builder.RegisterInstance(context.Service.ConfigurationAs(attribute.ConfigSchemaType)).As(attribute.ConfigSchemaType);
            builder.RegisterInstance(context.System.ConfigurationAs(attribute.SystemSchemaType)).As(attribute.SystemSchemaType);

            // Exactly one type in the part must implement the startup interface, or Single throws.
            var startup = (IPartnerLibraryStartupWithMicrosoftDI)Activator.CreateInstance(
                Part.GetTypes().Single(t => typeof(IPartnerLibraryStartupWithMicrosoftDI).IsAssignableFrom(t)));
            await startup.ConfigureServicesAsync(builder, services, context);
            // Because this is added after the startup, this handler replaces any primary handler
            // the startup configured for the same client name.
            if (spectrumApi != null)
                services.AddHttpClient("SpectrumApi").ConfigurePrimaryHttpMessageHandler(() => spectrumApi);

            // Populate must come after the startup so that its service-collection registrations
            // reach Autofac.
            Populate(builder, services);
            // Once built, the container accepts no further registrations.
            context.Container = builder.Build();
            return context;
        }

        /// <summary>Runs the job's runner with the change detectors' files in a folder of their own.</summary>
        public static async Task<IServiceRunner> RunAsync(SpectrumJobContext context)
        {
            var runner = context.Container.Resolve<IServiceRunner>();
            // Environment variables are process-wide, and the finally block clears this one even
            // when the run throws.
            Environment.SetEnvironmentVariable("SqliteDbLocation", context.DbFolder);
            try
            {
                await runner.RunAsync();
            }
            finally
            {
                Environment.SetEnvironmentVariable("SqliteDbLocation", null);
            }
            // The runner is returned so that tests can inspect its state after the run.
            return runner;
        }

        /// <summary>The connector's builder.Populate(serviceCollection) (Autofac.Extensions.DependencyInjection).</summary>
        private static void Populate(ContainerBuilder builder, IServiceCollection services)
        {
            // ExternallyOwned stops Autofac from disposing the provider wrappers it creates.
            builder.Register(c => new ScopeProvider(c.Resolve<ILifetimeScope>())).As<System.IServiceProvider>().ExternallyOwned();
            builder.Register(c => new ScopeFactory(c.Resolve<ILifetimeScope>())).As<IServiceScopeFactory>();
            // Descriptors are registered after the harness's own registrations, and in Autofac the
            // last registration of a service is the default, so startup registrations take
            // precedence.
            foreach (var d in services)
            {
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
        /// Singleton maps to SingleInstance, Scoped to one instance per lifetime scope, and
        /// anything else, such as Transient, to a new instance per dependency.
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
            /// IServiceProvider callers expect.
            /// </summary>
            public object GetService(Type serviceType) => _scope.ResolveOptional(serviceType);
        }

        private class ScopeFactory : IServiceScopeFactory
        {
            private readonly ILifetimeScope _scope;
            public ScopeFactory(ILifetimeScope scope) => _scope = scope;
            /// <summary>
            /// Each scope is a child lifetime scope, and disposing the Scope disposes that child.
            /// </summary>
            public IServiceScope CreateScope() => new Scope(_scope.BeginLifetimeScope());
        }

        private class Scope : IServiceScope
        {
            private readonly ILifetimeScope _scope;
            public Scope(ILifetimeScope scope) => _scope = scope;
            /// <summary>
            /// Each access returns a new wrapper, but every wrapper resolves from the same child
            /// scope.
            /// </summary>
            public System.IServiceProvider ServiceProvider => new ScopeProvider(_scope);
            public void Dispose() => _scope.Dispose();
        }
    }
}
