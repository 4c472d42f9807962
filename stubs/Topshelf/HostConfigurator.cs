// Stand-in for Topshelf's HostConfigurator and the UseLog4Net extension of Topshelf.Log4Net
// (Topshelf is not served by NuGet). Collects the service and its names; the Windows service
// settings (account, start mode) are kept only for the log, since the stand-in runs in console mode.
using System;
using System.IO;

using log4net.Config;

namespace Topshelf
{
    public class HostConfigurator
    {
        internal string ServiceName { get; private set; }
        internal string DisplayName { get; private set; }
        internal string Description { get; private set; }
        internal string Account { get; private set; }
        internal bool DelayedAutoStart { get; private set; }
        internal bool LogsToLog4Net { get; private set; }

        /// <summary>Built by Service&lt;T&gt;: makes the service and returns its start and stop callbacks.</summary>
        internal Func<(object Service, Func<HostControl, bool> Start, Action<HostControl> Stop)> Build { get; private set; }

        public void Service<T>(Action<ServiceConfigurator<T>> configure) where T : class
        {
            var configurator = new ServiceConfigurator<T>();
            configure(configurator);

            // Without ConstructUsing the service can't be made, so it stays not configured.
            if (configurator.Factory == null)
            {
                Build = null;
                return;
            }

            Build = () =>
            {
                var service = configurator.Factory();
                return (service,
                    host => configurator.Start == null || configurator.Start(service, host),
                    host => configurator.Stop?.Invoke(service, host));
            };
        }

        public void Service<T>() where T : class, ServiceControl, new()
        {
            Build = () =>
            {
                var service = new T();
                return (service, host => service.Start(host), host => service.Stop(host));
            };
        }

        /// <summary>
        /// Configures log4net from the log4net section of the program's config file, and sends
        /// the host's own messages there.
        /// </summary>
        public void UseLog4Net()
        {
            var config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            if (config != null && File.Exists(config) && File.ReadAllText(config).Contains("<log4net"))
                XmlConfigurator.Configure(new FileInfo(config));
            LogsToLog4Net = true;
        }

        public void RunAsLocalSystem()
        {
            Account = "LocalSystem";
        }

        public void SetServiceName(string name)
        {
            ServiceName = name;
        }

        public void SetDisplayName(string name)
        {
            DisplayName = name;
        }

        public void SetDescription(string description)
        {
            Description = description;
        }

        public void StartAutomaticallyDelayed()
        {
            DelayedAutoStart = true;
        }
    }
}
