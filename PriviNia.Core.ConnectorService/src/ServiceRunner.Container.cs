/*
 * Builds the Autofac container for one job. The job's own values are registered first, then the
 * runner library's start-up classes may add or replace registrations, and last the Microsoft
 * service collection with its named HTTP clients is copied into the builder. The finished
 * container is also stored on the job context.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Autofac;
using Autofac.Extensions.DependencyInjection;

using GnetLogger;

using Microsoft.Extensions.DependencyInjection;

using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Core.ConnectorService
{
    public partial class ServiceRunner
    {
        /// <summary>
        /// The container of one job: the runner (as IServiceRunner), its job context, the typed
        /// service and system configs that its ServiceRunnerAttribute names, the job id, the
        /// configurations, the API communicator, the logger, the cancellation token, an
        /// IHttpClientFactory, and what the startup of the runner's library registers.
        /// </summary>
        private async Task<IContainer> GetContainerAsync(Guid jobId, Type serviceRunnerType, ServiceConfigurationBase config, SystemConfiguration sysConfig,
            ServiceRunnerJobLog jobLog, PriviNiaApiCommunicator api, ILogger logger)
        {
            var builder = new ContainerBuilder();
            var serviceCollection = new ServiceCollection();
            serviceCollection.AddHttpClient();

            var jobContext = new ServiceRunnerJobContext(config, jobLog, sysConfig, jobId);

            builder.RegisterType(serviceRunnerType).As<IServiceRunner>().AsSelf();
            builder.RegisterInstance(jobContext).As<IServiceJobContext>().AsSelf();
            builder.RegisterInstance(jobContext.OrganizationContext).As<IOrganizationContext>();
            builder.RegisterInstance(logger).As<ILogger>();
            // This is registered as a delegate, so each resolve reads CancellationToken as it is
            // at that moment.
            builder.Register(c => CancellationToken).As<CancellationToken>();
            builder.Register(c => jobId).As<Guid>();
            builder.RegisterInstance(config).As<ServiceConfigurationBase>();
            builder.RegisterInstance(jobLog).As<ServiceRunnerJobLog>();
            builder.RegisterInstance(api).AsSelf().AsImplementedInterfaces();
            // A job with no system configuration leaves SystemConfiguration unregistered, so a
            // component that requires it fails to resolve for that job.
            if (sysConfig != null)
            {
                builder.RegisterInstance(sysConfig).As<SystemConfiguration>();
            }

            // The runner type must carry ServiceRunnerAttribute; without it the next line throws
            // NullReferenceException.
            var attribute = serviceRunnerType.GetCustomAttribute<ServiceRunnerAttribute>();
            var typedConfig = attribute.ConfigSchemaType == null ? null : config.ConfigurationAs(attribute.ConfigSchemaType);
            if (typedConfig != null)
            {
                // The typed config is registered under its schema type, so a runner can take its
                // own config class in its constructor.
                builder.RegisterInstance(typedConfig).As(attribute.ConfigSchemaType);
            }

            var typedSystemConfig = attribute.SystemSchemaType == null ? null : sysConfig?.ConfigurationAs(attribute.SystemSchemaType);
            if (typedSystemConfig != null)
            {
                builder.RegisterInstance(typedSystemConfig).As(attribute.SystemSchemaType);
            }

            // The cloud's named clients: AppNetwork at the system interface's base URL with its key,
            // VelrilinPortal at the cloud API that the login talks to.
            var systemInterfaceConfig = (typedSystemConfig as ISystemInterfaceConfig ?? typedConfig as ISystemInterfaceConfig)?.SystemInterfaceConfig;
            // The system config's interface settings take precedence over the service config's.
            // With neither, this client has no base address and no key.
            serviceCollection.AddHttpClient(HttpExtensions.AppNetworkHttpClientName, c =>
            {
                // The base URL is trimmed and given exactly one trailing slash, whether it ended
                // in none or two, so relative request paths resolve under the base path rather
                // than replacing its last segment.
                if (!string.IsNullOrEmpty(systemInterfaceConfig?.BaseVelrilinUrl))
                    c.BaseAddress = new Uri(systemInterfaceConfig.BaseVelrilinUrl.TrimEnd('/') + "/");
                if (!string.IsNullOrEmpty(systemInterfaceConfig?.ApiKey))
                    c.DefaultRequestHeaders.Add("X-Application-Key", systemInterfaceConfig.ApiKey);
            });
            serviceCollection.AddHttpClient(HttpExtensions.VelrilinPortalHttpClientName, c => c.BaseAddress = new Uri(api.ApiConfig.RootUrl));

            var types = serviceRunnerType.Assembly.GetTypes();
            // SingleOrDefault throws when the assembly holds more than one IPartnerLibraryStartup
            // type, and Activator needs a parameterless constructor.
            var startupType = types.SingleOrDefault(t => typeof(IPartnerLibraryStartup).IsAssignableFrom(t));
            if (startupType != null)
            {
                // Start-ups run after the core registrations. Autofac uses the last registration
                // as the default, so a library can replace them.
                await ((IPartnerLibraryStartup)Activator.CreateInstance(startupType)).ConfigureServicesAsync(builder, jobContext);
            }

            var startupWithMicrosoftDIType = GetStartupWithMicrosoftDIType(types);
            if (startupWithMicrosoftDIType != null)
            {
                await ((IPartnerLibraryStartupWithMicrosoftDI)Activator.CreateInstance(startupWithMicrosoftDIType)).ConfigureServicesAsync(builder, serviceCollection, jobContext);
            }

            // Populate comes after both start-ups, so services they added to the collection reach
            // the container together with the named clients.
            builder.Populate(serviceCollection);

            var container = builder.Build();
            // The context gets the container only after Build, so the container is not available
            // to start-ups while they configure services.
            jobContext.Container = container;
            return container;
        }
    }
}
