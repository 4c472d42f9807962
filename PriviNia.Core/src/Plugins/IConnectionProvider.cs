using System.Threading.Tasks;

namespace PriviNia.Core.Plugins
{
    /// <summary>
    /// Configuration of a connection used by a connector.
    /// </summary>
    public interface IConfigurableConnection : IConfigurable
    {
        bool IsDisconnected { get; }
        string ConnectionDefinitionKey { get; }
    }

    /// <summary>
    /// Registers a connection test handler with the Autofac container and the service collection.
    /// </summary>
    public interface IConfigureConnectorApiClient
    {
        /// <summary>
        /// Gets both an Autofac builder and a service collection, so a handler can register in
        /// either container.
        /// </summary>
        Task RegisterConnectionTestHandler(
            Autofac.ContainerBuilder containerBuilder,
            Microsoft.Extensions.DependencyInjection.IServiceCollection serviceCollection,
            IConfigurableConnection jobConnectionConfigurationProvider);
    }

    /// <summary>
    /// Tests a connection and reports the outcome.
    /// </summary>
    public interface IConnectionTestHandler
    {
        /// <summary>
        /// Outcome comes back through Success, Message and StatusCode.
        /// </summary>
        Task<PriviNia.Core.ConfigModels.Connections.TestConnectionResult> TestConnection();
    }
}
