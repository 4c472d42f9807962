using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Commands;

namespace PriviNia.Core.ConnectorService.Common.CommandContext
{
    /// <summary>
    /// What a system command handler is given, resolved from the command's container: the system
    /// configuration, the subscriber, the request read from the command data and the typed system
    /// config (left default when the system names no config type).
    /// </summary>
    public class SystemCommandContext<TRequest, TSystemConfig> : ISystemCommandContext<TRequest, TSystemConfig>
    {
        public SystemCommandContext(SystemConfiguration systemConfiguration, IOrganizationContext subscriberContext, TRequest request = default, TSystemConfig systemConfig = default)
        {
            SystemConfiguration = systemConfiguration;
            SubscriberContext = subscriberContext;
            Request = request;
            SystemConfig = systemConfig;
        }

        public SystemConfiguration SystemConfiguration { get; }
        public IOrganizationContext SubscriberContext { get; }
        public TRequest Request { get; }
        public TSystemConfig SystemConfig { get; }
    }
}
