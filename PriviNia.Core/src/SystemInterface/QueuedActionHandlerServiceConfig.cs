/*
 * Service-level config for queued action handler services, giving the system interface settings
 * through ISystemInterfaceConfig.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.SystemInterface
{
    public class QueuedActionHandlerServiceConfig: ConfigBase, ISystemInterfaceConfig
    {
        [Title("System Interface Configuration")]
        public SystemInterfaceConfig SystemInterfaceConfig { get; set; }
    }
}
