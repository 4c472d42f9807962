/*
 * Service-level config for event handler services, exposing the system interface settings through
 * ISystemInterfaceConfig next to the base config.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.SystemInterface
{
    public class EventHandlerServiceConfig: ConfigBase, ISystemInterfaceConfig
    {
        [Title("System Interface Configuration")]
        [System.Obsolete("Implement ISystemInterfaceConfig on the system configuration of the partner library instead.")]
        public SystemInterfaceConfig SystemInterfaceConfig { get; set; }
    }
}
