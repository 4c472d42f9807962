/*
 * Keeps one SignalR client per login alive, and RefreshAsync is meant to be called repeatedly. On
 * each pass a client is reconnected if it is neither connected nor connecting, or if the server's
 * last call is older than the call-home interval. Every client then calls home. The interval is
 * reread from the service's .exe.config for each client, so edits take effect on the next pass
 * without a restart. One client's failure is logged and does not stop the others.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.Commands;
using PriviNia.Core.Plugins.Configuration;

namespace PriviNia.Core.ConnectorService.Common
{
    public class SignalRConnectionManager
    {
        private const string CallHomeIntervalKey = "CallHomeIntervalInSeconds";
        private const int DefaultCallHomeInterval = 150;
        private ILogger Logger { get; } = new Logger(typeof(SignalRConnectionManager));
        /// <summary>
        /// serviceType must be non-blank. All clients share the same service client and command
        /// handler, and a null logins array makes Select throw.
        /// </summary>
        public SignalRConnectionManager(LoginConfig[] logins, IServiceClient serviceClient, string serviceType, Func<SystemCommandRequest, LoginConfig, Task<SystemCommandResult>> systemCommandHandler)
        {
            if (string.IsNullOrWhiteSpace(serviceType)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(serviceType));

            LoginConfigs = logins;
            ServiceType = serviceType;
            SystemCommandHandler = systemCommandHandler;
            SignalRClients = logins.Select(l => new SignalRClient(l, serviceClient, serviceType,SystemCommandHandler)).ToArray();
        }

        public async Task RefreshAsync()
        {
            foreach (var client in SignalRClients)
            {
                try
                {
                    var now = DateTime.UtcNow;
                    // Example: with a last call at 12:00:00 and an interval of 150, the next call
                    // is due at 12:02:30, so a refresh at 12:02:31 reconnects. A client that has
                    // never been called has no due time and is reconnected only when it is not
                    // connected.
                    var nextCallDateTime = client.LastCallRemoteDateTimeUtc?.AddSeconds(GetCallHomeInterval());
                    var callIsNotClean = (nextCallDateTime != null) && (now > nextCallDateTime);

                    if (!client.IsConnectedOrConnecting || callIsNotClean)
                    {
                        if(callIsNotClean)
                            Logger.Info($"[{ServiceType}] [{client.LoginConfig.Username}] Server hasn't called to the client in 150-ish seconds so we're restarting the connection.");
                        else
                            Logger.Info($"[{ServiceType}] [{client.LoginConfig.Username}] Connecting to Velrilin cloud.");

                        await client.ConnectAsync();
                    }
                    // This runs on every pass, whether or not the client has just reconnected.
                    await client.CallHomeAsync();
                }
                catch (Exception ex)
                {
                    Logger.Error($"[{ServiceType}] [{client.LoginConfig.Username}] An error occurred when a SignalR client tried to connect or call home.", ex);
                }
            }
        }

        /// <summary>
        /// A missing key or a value that does not parse as an integer gives 150 seconds, and so
        /// does any failure to read the file, which is logged. An integer that does parse is used
        /// as is.
        /// </summary>
        private int GetCallHomeInterval()
        {
            try
            {
                var path = new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName;
                var configPath = Path.Combine(path, "PriviNia.Core.ConnectorService.exe.config");
                var stringValue = XDocument.Load(configPath)
                    .Element("configuration")
                    ?.Element("appSettings")
                    ?.Elements()
                    .SingleOrDefault(e => e.Attribute("key") != null && e.Attribute("key").Value.Equals(CallHomeIntervalKey))
                    ?.Attribute("value")
                    ?.Value;

                int result;
                if (int.TryParse(stringValue, out result))
                {
                    return result;
                }
                else
                {
                    return DefaultCallHomeInterval;
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"[{ServiceType}] Exception while trying to get configuration value for {CallHomeIntervalKey}. Defaulting to value {DefaultCallHomeInterval}", ex);

                return DefaultCallHomeInterval;
            }
        }

        public LoginConfig[] LoginConfigs { get; }
        public string ServiceType { get; }
        public Func<SystemCommandRequest, LoginConfig, Task<SystemCommandResult>> SystemCommandHandler { get; }
        public SignalRClient[] SignalRClients { get; }
    }
}
