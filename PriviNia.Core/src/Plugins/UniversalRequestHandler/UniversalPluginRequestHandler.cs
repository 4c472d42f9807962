using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;

namespace PriviNia.Core.Plugins.UniversalRequestHandler
{
    /// <summary>
    /// Base for MEF-loaded handlers; the config type comes from the generic argument and is read
    /// once at construction.
    /// </summary>
    public abstract class UniversalPluginRequestHandler<TConfig> : IUniversalPluginRequestHandler where TConfig : ConfigBase
    {
        public Logger Log { get; }

        /// <summary>
        /// Read through the context on every access rather than cached.
        /// </summary>
        public int OrganizationId => OrganizationContext.GetOrganizationId();

        public TConfig Config { get; }

        public IOrganizationContext OrganizationContext { get; }

        public abstract Task<object> HandleGet(int id);

        public abstract Task<int> HandlePost(object obj);

        /// <summary>
        /// Provides information about the new Configuration (ConfigModels) and Universal
        /// An instance of the configuration model specified in the attribute will be pased in the server.
        /// </summary>
        protected UniversalPluginRequestHandler(ServiceConfigurationBase serviceConfiguration)
        {
            // The service configuration serves as the organization context, so OrganizationId
            // follows that configuration.
            OrganizationContext = serviceConfiguration;
            Config = serviceConfiguration.ConfigurationAs<TConfig>();
            Log = new Logger(GetType());
        }
    }
}
