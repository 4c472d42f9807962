namespace PriviNia.Core.Plugins.ServiceRunner
{
    /// <summary>
    /// What a service runner gets for one job: its service configuration, organization and service,
    /// the job's run, system and connection configurations, and the job's container.
    /// </summary>
    public interface IServiceJobContext : IContainerResolver
    {
        System.Guid JobId { get; }

        IConfigurable ConfigurationProvider { get; }

        IOrganizationContext OrganizationContext { get; }

        IServiceContext ServiceContext { get; }

        IConfigurable JobRunConfigurationProvider { get; }

        IConfigurable JobSystemConfigurationProvider { get; }

        IConfigurableConnection JobConnectionConfigurationProvider { get; }
    }
}
