using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A service configuration as api/ServiceConfigurations lists it: the configuration with the
    /// names of its service and system.
    /// </summary>
    public class ServiceConfigurationModel : ServiceConfigurationBase
    {
        public string ServiceName { get; set; }

        public string SystemName { get; set; }
    }
}
