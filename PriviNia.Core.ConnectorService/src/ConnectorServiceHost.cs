/*
 * Hosts a set of services and keeps a connector monitor service current. The constructor builds an
 * updater and a SignalR connection manager from the login configs, then drives everything from a
 * 60-second timer whose handler also runs once straight away. Each tick registers service runners
 * and starts the services only until each of those steps has succeeded once, then refreshes
 * SignalR, checks for updates and starts the monitor service. Start only enables the timer, and
 * Stop halts it before stopping all services and disposing the web host.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

using GnetLogger;

using PriviNia.Core.ConnectorService.Common;
using PriviNia.Core.Plugins.Configuration;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Core.ConnectorService
{
    public class ConnectorServiceHost
    {
        public ConnectorServiceHost(IEnumerable<LoginConfig> loginConfigs, params Service[] services)
        {
            Services = services;
            Log = new Logger(GetType());

            Log.TraceFormat("Connector Service (ConnectorServiceHost). Base directory: " + AppDomain.CurrentDomain.BaseDirectory);

            // A missing or non-numeric setting falls back to 15 minutes.
            if (!int.TryParse(ConfigurationManager.AppSettings["CheckForUpdateMinutesInterval"], out var checkForUpdateMinutesInterval))
            {
                checkForUpdateMinutesInterval = 15;
            }

            // The array is reused when the argument already is one, so a lazy sequence is
            // enumerated only once here.
            var loginConfigsArray = loginConfigs as LoginConfig[] ?? loginConfigs.ToArray();
            MonitorServiceUpdater = new ServiceUpdater(ConfigurationManager.AppSettings["UpdaterBaseUrl"], checkForUpdateMinutesInterval, new ConnectorServiceMonitorClient(), loginConfigsArray);

            // Single() throws unless exactly one ServiceRunner is among the services, so
            // construction needs exactly one.
            SignalRConnectionManager = new SignalRConnectionManager(loginConfigsArray.ToArray(), new ConnectorServiceMonitorClient(), nameof(ConnectorService), Services.OfType<ServiceRunner>().Single().ExecuteCommandAsync);

            // The interval is in milliseconds, so 60 * 1000 gives one tick per minute.
            Timer = new Timer(60 * 1000);
            Timer.Elapsed += TimerOnElapsed;
            // This runs the first tick at once rather than after 60 seconds. Because the handler
            // is async void, the constructor resumes at its first await and does not wait for the
            // tick to finish.
            TimerOnElapsed(null, null);
        }

        private Service[] Services { get; }
        private ILogger Log { get; }
        public ServiceUpdater MonitorServiceUpdater { get; }
        public SignalRConnectionManager SignalRConnectionManager { get; }
        public Timer Timer { get; }
        public bool AreAssembliesLoaded { get; private set; }
        public IDisposable WebHost { get; private set; }
        public bool IsBootstrapped { get; private set; }

        private async void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            try
            {
                // Each flag is set only after its step returns, so if a step throws, its flag
                // stays false and the next tick retries it.
                if (!AreAssembliesLoaded)
                {
                    Log.Trace("Loading assemblies.");
                    Program.RegisterServiceRunners();
                    Log.Trace("Assemblies loaded.");
                    AreAssembliesLoaded = true;
                }

                if (!IsBootstrapped)
                {
                    Log.Trace("Starting services.");
                    await StartServices();
                    Log.Trace("Services started.");
                    IsBootstrapped = true;
                }
            }
            catch (Exception e)
            {
                Log.Error("An unexpected error was encountered while trying to start the application.", e);
            }

            // This block runs on every tick, even when startup above failed, and its errors are
            // logged separately.
            try
            {
                await this.SignalRConnectionManager.RefreshAsync();

                Log.Trace("Checking for updates for the monitor service.");
                await this.MonitorServiceUpdater.CheckForUpdatesAsync();

                Log.Trace("Starting the monitor service.");
                await this.MonitorServiceUpdater.ServiceClient.StartService();
            }
            catch (Exception ex)
            {
                Log.Error("An error occurred when checking for updates for service " + MonitorServiceUpdater.ServiceClient.ServiceInfo.Name, ex);
            }
        }

        private Task StartServices()
        {
            // Each start sits in its own try, so one failing service does not stop the rest from
            // starting.
            foreach (var service in Services)
            {
                try
                {
                    var serviceName = service.GetType().FullName;
                    Log.Trace("Starting service: " + serviceName);
                    service.Start();
                    Log.Trace("Started service: " + serviceName);
                }
                catch (Exception e)
                {
                    Log.Error("Service failed to start!", e);
                }
            }

            // All work is done synchronously, so an already completed task is returned.
            return Task.FromResult(0);
        }

        public void Start()
        {
            this.Timer.Start();
        }

        public async Task Stop()
        {
            // The timer is stopped first so that no tick restarts services while they are being
            // stopped.
            this.Timer.Stop();

            Log.Trace("Stopping services.");
            await StopServices();

            WebHost?.Dispose();
            WebHost = null;
        }

        private async Task StopServices()
        {
            try
            {
                // All stops run concurrently. If any of them faults, the combined wait still
                // finishes, and the error is logged once.
                await Task.WhenAll(Services.Select(s => s.Stop()));
            }
            catch (Exception e)
            {
                Log.Error("Service failed to stop!", e);
            }
        }
    }
}
