/*
 * Builds and runs a service runner from the partner assembly the way a job's container is put
 * together. Sage100Job finds the runner class by its ServiceRunner attribute and registers it with
 * a JobContext, logger, configuration and an API communicator. That communicator's HttpClient
 * sends through FakeCloud. FakeCloud answers every HTTP call in process and records each request
 * with its body, so tests can assert what the runner sent and can make posts fail when they need
 * to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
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
using PriviNia.Partners.Sage100Contractor;

namespace PriviNia.Tests.Sage100ContractorPart
{
    /// <summary>The cloud API: answers the token request and the GETs it was given, records every request.</summary>
    public class FakeCloud : HttpMessageHandler
    {
        /// <summary>
        /// GET answers keyed by path suffix: the first entry whose key ends the request path is
        /// used, and an unmatched GET gets an empty JSON array.
        /// </summary>
        public Dictionary<string, string> Gets { get; } = new Dictionary<string, string>();
        /// <summary>
        /// Requests in arrival order, each with its method, absolute path and body text; the body
        /// is null when the request has no content.
        /// </summary>
        public List<(string Method, string Path, string Body)> Requests { get; } = new List<(string, string, string)>();
        /// <summary>
        /// When set, any request that is neither the token request nor a GET gets status 500.
        /// </summary>
        public bool FailPosts { get; set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var path = request.RequestUri.AbsolutePath;
            var body = request.Content == null ? null : await request.Content.ReadAsStringAsync();
            Requests.Add((request.Method.Method, path, body));
            var status = HttpStatusCode.OK;
            var answer = "{}";
            // The token check comes first, so the token request always gets a token, whatever its
            // method and whatever FailPosts is set to.
            if (path.EndsWith("/api/token"))
                answer = "{\"access_token\":\"t\"}";
            else if (request.Method == HttpMethod.Get)
                answer = Gets.FirstOrDefault(g => path.EndsWith(g.Key)).Value ?? "[]";
            else if (FailPosts)
                status = HttpStatusCode.InternalServerError;
            // Setting RequestMessage lets code that reads the response see which request it
            // answered.
            return new HttpResponseMessage(status) { Content = new StringContent(answer, Encoding.UTF8, "application/json"), RequestMessage = request };
        }

        /// <summary>
        /// Each call creates a new communicator and HttpClient over this same handler, so all of
        /// them add to one request list.
        /// </summary>
        public IPriviNiaApiCommunicator Api() => new PriviNiaApiCommunicator(new HttpClient(this),
            new ApiCredentialsConfig { Username = "u", Password = "p", RootUrl = "http://cloud.test/service/" }, new Logger(typeof(FakeCloud)));
    }

    /// <summary>
    /// Every configuration, organization and service view returns the one service configuration.
    /// The job-level providers are null.
    /// </summary>
    public class JobContext : IServiceJobContext
    {
        public ServiceConfigurationBase Service { get; set; }
        public IContainer Container { get; set; }
        public Guid JobId { get; } = Guid.NewGuid();
        public IConfigurable ConfigurationProvider => Service;
        public IOrganizationContext OrganizationContext => Service;
        public IServiceContext ServiceContext => Service;
        public IConfigurable JobRunConfigurationProvider => null;
        public IConfigurable JobSystemConfigurationProvider => null;
        public IConfigurableConnection JobConnectionConfigurationProvider => null;
        /// <summary>
        /// Both accessors return the container that Sage100Job.Build assigns after building it.
        /// </summary>
        public IContainer GetContainer() => Container;
        public ILifetimeScope GetLifetimeScope() => Container;
    }

    /// <summary>
    /// Builds a job's container as the Connector Service does (ServiceRunner.GetContainerAsync): the
    /// [ServiceRunner] type named by the job as IServiceRunner, the job context, logger, token, job id,
    /// service configuration, API communicator and typed config. The part has no startup class.
    /// </summary>
    public static class Sage100Job
    {
        public static readonly Assembly Part = typeof(Sage100ContractorObjectProcessor).Assembly;

        /// <summary>
        /// Single throws unless exactly one type in the assembly carries a ServiceRunner attribute
        /// with this service name.
        /// </summary>
        public static Type RunnerType(string serviceName) =>
            Part.GetTypes().Single(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName == serviceName);

        public static IContainer Build(string serviceName, object config, FakeCloud cloud)
        {
            var runnerType = RunnerType(serviceName);
            // Configuration is the JSON of the given object, or {} when it is null. The
            // organization id is random between 1000 and 999999.
            var service = new ServiceConfigurationBase
            {
                Id = 21,
                Configuration = JsonConvert.SerializeObject(config ?? new { }),
                Organization = new Organization { Id = new Random().Next(1000, 1000000), UrlPart = "acme" },
                Service = new Service { Id = 3, ServiceName = serviceName }
            };
            var jobContext = new JobContext { Service = service };
            var builder = new ContainerBuilder();
            // Registered as IServiceRunner, which RunAsync resolves, and also as its own type.
            builder.RegisterType(runnerType).As<IServiceRunner>().AsSelf();
            builder.RegisterInstance(jobContext).As<IServiceJobContext>().AsSelf();
            builder.RegisterInstance(new Logger(runnerType)).As<ILogger>();
            builder.Register(c => CancellationToken.None).As<CancellationToken>();
            // A constructor that asks for a Guid receives this job's id.
            builder.Register(c => jobContext.JobId).As<Guid>();
            builder.RegisterInstance(service).As<ServiceConfigurationBase>();
            // One communicator instance is shared by everything resolved from this container.
            builder.RegisterInstance(cloud.Api()).AsSelf().AsImplementedInterfaces();
            var attribute = runnerType.GetCustomAttribute<ServiceRunnerAttribute>();
            // The service's JSON is read as the attribute's schema type and registered under that
            // type, so the runner can take its typed configuration.
            builder.RegisterInstance(service.ConfigurationAs(attribute.ConfigSchemaType)).As(attribute.ConfigSchemaType);
            // The context receives the container only after Build, because the container already
            // holds the context instance.
            jobContext.Container = builder.Build();
            return jobContext.Container;
        }

        public static async Task RunAsync(string serviceName, object config, FakeCloud cloud)
        {
            // The container and the disposable components it owns are disposed once the run
            // completes or throws.
            using (var container = Build(serviceName, config, cloud))
                await container.Resolve<IServiceRunner>().RunAsync();
        }
    }
}
