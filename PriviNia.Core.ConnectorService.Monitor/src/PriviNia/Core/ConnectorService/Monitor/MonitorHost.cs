/*
 * Runs the monitor's periodic work: the constructor builds a connection manager and an updater
 * from one shared login array, starts a one-minute timer and runs a first pass at once. Each pass
 * refreshes the connections, then checks the connector service for updates. Run stops the timer
 * before working and restarts it in finally, so the timer cannot start a pass while one is
 * running, and the next tick comes a minute after the previous pass ends, even if it threw. System
 * commands sent to the monitor are always answered with HandlerNotFound.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

using GnetLogger;

using PriviNia.Core.Commands;
using PriviNia.Core.ConnectorService.Common;
using PriviNia.Core.Plugins.Configuration;

namespace PriviNia.Core.ConnectorService.Monitor
{
    public class MonitorHost
    {
        public ILogger Logger { get; } = new Logger(typeof(MonitorHost));

        public LoginConfig[] LoginConfigs { get; }
        public SignalRConnectionManager SignalRConnectionManager { get; }
        public ServiceUpdater ConnectorServiceUpdater { get; }
        public Timer Timer { get; }

        public MonitorHost(string updaterUrl, int updateIntervalInMinutes, IServiceClient connectorServiceClient, System.Collections.Generic.IEnumerable<LoginConfig> loginConfigs)
        {
            // Copied to an array once, so the manager and the updater work from the same fixed
            // list.
            LoginConfigs = loginConfigs.ToArray();
            SignalRConnectionManager = new SignalRConnectionManager(LoginConfigs, connectorServiceClient, "Monitor", SystemCommandHandler);
            ConnectorServiceUpdater = new ServiceUpdater(updaterUrl, updateIntervalInMinutes, connectorServiceClient, LoginConfigs);
            Timer = new Timer(60000);
            Timer.Elapsed += TimerOnElapsed;
            Timer.Start();
            // Starts the first pass now instead of after a minute; Run stops the already started
            // timer before its first await.
            TimerOnElapsed(null, null);
        }

        private Task<SystemCommandResult> SystemCommandHandler(SystemCommandRequest arg1, LoginConfig arg2)
        {
            var result = new SystemCommandResult(SystemCommandRequestResultType.HandlerNotFound, new
            {
                Message =
                    "This command is being executed against the connector app monitor, which is not allowed."
            });

            return Task.FromResult(result);
        }

        /// <summary>
        /// async void to fit the Elapsed handler signature; the timer does not observe the task
        /// returned by Run.
        /// </summary>
        private async void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            await Run();
        }

        public async Task Run()
        {
            Timer.Stop();

            try
            {
                Logger.Debug("Calling home.");

                await SignalRConnectionManager.RefreshAsync();

                Logger.Debug("Checking connector service for updates.");

                await ConnectorServiceUpdater.CheckForUpdatesAsync();
            }
            finally
            {
                Timer.Start();
            }
        }

        public void Stop()
        {
            Timer.Stop();
        }
    }
}
