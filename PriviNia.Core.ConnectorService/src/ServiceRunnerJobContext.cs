using System;

using Autofac;

using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Core.ConnectorService
{
    /// <summary>
    /// The Service Runner's Service Job Context.
    /// </summary>
    public class ServiceRunnerJobContext : IServiceJobContext
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceRunnerJobContext"/> class.
        /// </summary>
        /// <param name="serviceConfiguration">The service configuration.</param>
        /// <param name="serviceRunnerJobLog">The service runner job log.</param>
        /// <param name="systemConfiguration">The system configuration.</param>
        /// <param name="jobId">The job identifier.</param>
        /// <param name="connection">The connection. Can be <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="serviceConfiguration"/>
        /// or
        /// <paramref name="serviceRunnerJobLog"/>
        /// is <c>null</c>.
        /// </exception>
        public ServiceRunnerJobContext(ServiceConfigurationBase serviceConfiguration, ServiceRunnerJobLog serviceRunnerJobLog,
                                       SystemConfiguration systemConfiguration, Guid jobId, Connection connection = null)
        {
            // Unlike the system configuration, a missing service configuration fails construction
            // immediately.
            ServiceConfiguration = serviceConfiguration ?? throw new ArgumentNullException(nameof(serviceConfiguration));
            JobId = jobId;
            JobRunConfigurationProvider = serviceRunnerJobLog ?? throw new ArgumentNullException(nameof(serviceRunnerJobLog));
            // No null check here, so JobSystemConfigurationProvider may be null.
            JobSystemConfigurationProvider = systemConfiguration;
            // Defaults to null, so consumers of JobConnectionConfigurationProvider must handle a
            // missing connection.
            JobConnectionConfigurationProvider = connection;
        }

        internal ServiceConfigurationBase ServiceConfiguration { get; }
        public Guid JobId { get; }

        // We get the container after we create this class to inject it.
        public IContainer Container { get; internal set; }
        /// <summary>
        /// ConfigurationProvider, OrganizationContext and ServiceContext all return the same
        /// ServiceConfiguration object.
        /// </summary>
        public IConfigurable ConfigurationProvider => ServiceConfiguration;
        public IOrganizationContext OrganizationContext => ServiceConfiguration;

        public IServiceContext ServiceContext => ServiceConfiguration;
        public IConfigurable JobRunConfigurationProvider { get; }
        public IConfigurable JobSystemConfigurationProvider { get; }
        public IConfigurableConnection JobConnectionConfigurationProvider { get; }

        public IContainer GetContainer()
        {
            // Returns null until the internal setter has assigned the container after
            // construction.
            return Container;
        }

        public ILifetimeScope GetLifetimeScope()
        {
            // Returns the root container itself, not a child scope, so disposing the result
            // disposes the container.
            return Container;
        }
    }

}
