/*
 * Entry point of the monitor, which runs as a Windows service through Topshelf. Main sets up
 * logging, registers a scheduled task that issues net start for this service every 15 minutes, and
 * initialises credential handling. It then hands control to HostFactory.Run, which builds the
 * MonitorHost from settings read out of the connector service's config file in the same directory.
 * ParseConfig gathers the updater URL, the update interval and the login list, and ConnectorConfig
 * carries them to the MonitorHost constructor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using GnetLogger;

using Microsoft.Win32.TaskScheduler;

using PriviNia.Core.ConnectorService.Common;
using PriviNia.Core.Plugins.Configuration;

using Topshelf;

namespace PriviNia.Core.ConnectorService.Monitor
{
    class Program
    {
        public static ILogger Logger = new Logger(typeof(Program));

        /// <summary>
        /// Reports the entry assembly version, which is this monitor when it runs as its own
        /// executable; ConnectorServiceClient returns this value.
        /// </summary>
        public static Version CurrentVersion => Assembly.GetEntryAssembly().GetName().Version;

        static void Main(string[] args)
        {
            GnetLogger.Logger.Init();

            // Runs on every start of the executable, before Topshelf handles any command-line
            // action.
            SetupScheduledTask();

            CredentialManagement.Init();

            // see https://github.com/Topshelf/Topshelf/wiki/Basic-Topshelf-configuration
            HostFactory.Run(x =>
            {
                x.Service<MonitorHost>(s =>
                {
                    try
                    {
                        // If parsing throws, the catch below logs it and none of the callbacks
                        // after it are registered.
                        var config = ParseConfig();

                        var serviceClient = new ConnectorServiceClient();

                        // Topshelf calls this factory to create the host. The MonitorHost
                        // constructor already starts the timer and the first pass, so WhenStarted
                        // only requests extra time and logs.
                        s.ConstructUsing(() => new MonitorHost(config.UpdateUrl, config.UpdateInterval, serviceClient,
                            config.Logins));

                        s.WhenStarted((tc, hostControl) =>
                        {
                            // Asks the service control manager for two more minutes so a slow
                            // start is not reported as a failure.
                            hostControl.RequestAdditionalTime(TimeSpan.FromMinutes(2));
                            Logger.InfoFormat($"Starting Connector Service Monitor in Program.cs. Base directory: {AppDomain.CurrentDomain.BaseDirectory}");
                            return true;
                        });

                        s.WhenStopped(tc =>
                        {
                            Logger.InfoFormat($"Stopping Connector Service Monitor in Program.cs. Base directory: {AppDomain.CurrentDomain.BaseDirectory}");
                            // Stops only the timer; a pass that is already running is not
                            // cancelled.
                            tc.Stop();
                        });
                    }
                    catch (Exception e)
                    {
                        Logger.Error("An error occurred when setting up the monitor service.", e);
                    }
                });

                x.UseLog4Net();

                x.RunAsLocalSystem();

                x.SetDisplayName("Velrilin Connector Service Monitor");
                x.SetDescription("Connector Service Monitor for Velrilin");
                x.SetDisplayName(ServiceInfo.ConnectorServiceMonitor.Name);
                x.SetServiceName(ServiceInfo.ConnectorServiceMonitor.Name);

                x.StartAutomaticallyDelayed();
            });
        }

        /// <summary>
        /// UpdaterBaseUrl must appear exactly once, or Single throws. CheckForUpdateMinutesInterval
        /// is optional and falls back to 15 when it is missing or not an integer, so "abc" gives 15
        /// and "30" gives 30; two entries with that key make SingleOrDefault throw. Any appSettings
        /// element without a key attribute makes both lookups throw. Every exception is logged and
        /// then rethrown.
        /// </summary>
        static ConnectorConfig ParseConfig()
        {
            try
            {
                var fileInfo = new FileInfo(Assembly.GetEntryAssembly().Location);

                // Reads the connector service's own config file, which must sit next to this
                // executable, not the monitor's config.
                var doc = XDocument.Load(Path.Combine(fileInfo.DirectoryName, "PriviNia.Core.ConnectorService.exe.config"));

                var configElement = doc.Element("configuration");

                var appSettings = configElement.Element("appSettings");

                var updateUrl = appSettings.Elements().Single(e => e.Attribute("key").Value.Equals("UpdaterBaseUrl")).Attribute("value").Value;

                var intervalSetting = appSettings.Elements().SingleOrDefault(e => e.Attribute("key").Value.Equals("CheckForUpdateMinutesInterval"))?.Attribute("value")?.Value;

                if (!int.TryParse(intervalSetting, out var checkForUpdateMinutesInterval))
                {
                    checkForUpdateMinutesInterval = 15;
                }

                Logger.Debug("Getting Logins from config.");

                var loginSection = configElement.Element("priviNia");

                // Each add element becomes one LoginConfig; absent attributes become null. A
                // missing priviNia or logins element throws.
                var loginConfigs = loginSection.Element("logins").Elements("add").Select(e => new LoginConfig
                {
                    OrganizationName = e.Attribute("organizationName")?.Value,
                    Username = e.Attribute("userName")?.Value,
                    Password = e.Attribute("password")?.Value,
                    RootUrl = e.Attribute("rootUrl")?.Value
                }).ToArray();

                // The returned array replaces the list read from the file and is what the monitor
                // uses.
                loginConfigs = CredentialManagement.AddEmbeddedCredentials(loginConfigs);

                return new ConnectorConfig { Logins = loginConfigs.ToArray(), UpdateUrl = updateUrl, UpdateInterval = checkForUpdateMinutesInterval };
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to Parse Config", ex);
                throw;
            }
        }

        /// <summary>
        /// Registers, under the monitor's service name, a task whose time trigger repeats every 15
        /// minutes and runs net start with that name from the System32 directory. Any exception
        /// from registration is swallowed, so Main carries on.
        /// </summary>
        static void SetupScheduledTask()
        {
            var taskName = ServiceInfo.ConnectorServiceMonitor.Name;

            using (var ts = new TaskService())
            {
                var td = ts.NewTask();

                td.RegistrationInfo.Description = taskName;

                var tt = new TimeTrigger();

                tt.Repetition.Interval = TimeSpan.FromMinutes(15);

                td.Triggers.Add(tt);

                td.Actions.Add(new ExecAction("net", "start " + taskName, @"c:\Windows\System32"));

                try
                {
                    ts.RootFolder.RegisterTaskDefinition(taskName, td);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Carries the settings from ParseConfig to the MonitorHost constructor; UpdateInterval is in
    /// minutes.
    /// </summary>
    class ConnectorConfig
    {
        public LoginConfig[] Logins { get; set; }
        public string UpdateUrl { get; set; }
        public int UpdateInterval { get; set; }
    }
}
