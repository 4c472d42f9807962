/*
 * Keeps one login's SignalR link to the hub. ConnectAsync fetches a bearer token, opens the
 * connection and registers the two server callbacks, and only after that can CallHomeAsync report
 * this machine and its version. Each incoming command goes to the handler delegate given at
 * construction, and each outcome, even a thrown exception, goes back to the hub under the
 * request's id. LastCallRemoteDateTimeUtc is state shared by both callbacks, which stamp it with
 * local UTC time, and ConnectAsync clears it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using GnetLogger;
using Microsoft.AspNet.SignalR.Client;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Commands;
using PriviNia.Core.Plugins.Configuration;

namespace PriviNia.Core.ConnectorService.Common
{
    /// <summary>
    /// One login's connection to the cloud's connector hub. The hub sends system commands
    /// (ExecuteSystemCommand) and answers each call home (CallHomeReceived); the client sends the
    /// command's result back (SystemCommandCompleted).
    /// </summary>
    public class SignalRClient
    {
        public const string HubName = "ConnectorServiceHub";

        private ILogger Logger { get; } = new Logger(typeof(SignalRClient));
        /// <summary>
        /// Both fields are null until the first ConnectAsync and are replaced on each reconnect, so
        /// calling CallHomeAsync before connecting throws NullReferenceException.
        /// </summary>
        private HubConnection _connection;
        private IHubProxy _hub;

        public SignalRClient(LoginConfig loginConfig, IServiceClient serviceClient, string serviceType, Func<SystemCommandRequest, LoginConfig, Task<SystemCommandResult>> systemCommandHandler)
        {
            LoginConfig = loginConfig;
            ServiceClient = serviceClient;
            ServiceType = serviceType;
            SystemCommandHandler = systemCommandHandler;
        }

        public LoginConfig LoginConfig { get; }
        public IServiceClient ServiceClient { get; }
        public string ServiceType { get; }
        public Func<SystemCommandRequest, LoginConfig, Task<SystemCommandResult>> SystemCommandHandler { get; }

        /// <summary>
        /// When the server last called this client; null until its first call.
        /// </summary>
        public DateTime? LastCallRemoteDateTimeUtc { get; private set; }

        /// <summary>
        /// False before the first ConnectAsync; true while Connecting, Connected or Reconnecting,
        /// so a reconnect in progress does not count as lost.
        /// </summary>
        public bool IsConnectedOrConnecting => _connection != null && _connection.State != ConnectionState.Disconnected;

        /// <summary>
        /// Drops any old connection and connects again with a fresh token of the login.
        /// </summary>
        public async Task ConnectAsync()
        {
            // The old connection is stopped first so its callbacks stop arriving, and the
            // timestamp is cleared so the new connection is not judged by the old one's last call.
            _connection?.Stop();
            LastCallRemoteDateTimeUtc = null;

            var token = await new PriviNiaApiCommunicator(new HttpClient(), LoginConfig, Logger).GetTokenAsync();

            _connection = new HubConnection(LoginConfig.RootUrl, new Dictionary<string, string>
            {
                { "serviceType", ServiceType },
                { "organizationName", LoginConfig.OrganizationName }
            });
            _connection.Headers.Add("Authorization", "Bearer " + token);
            // The proxy and both handlers are set up before Start, because the SignalR client
            // subscribes only to hubs whose proxies exist when the connection starts.
            _hub = _connection.CreateHubProxy(HubName);

            _hub.On<SystemCommandRequest>("ExecuteSystemCommand", request => ExecuteSystemCommandAsync(request));
            // The server's time is ignored and the local clock is stored instead, so the value
            // compares directly with DateTime.UtcNow on this machine.
            _hub.On<DateTime>("CallHomeReceived", serverTimeUtc => LastCallRemoteDateTimeUtc = DateTime.UtcNow);

            await _connection.Start();
        }

        private async Task ExecuteSystemCommandAsync(SystemCommandRequest request)
        {
            LastCallRemoteDateTimeUtc = DateTime.UtcNow;
            SystemCommandResult result;
            // A handler that throws still yields a result, FatalErrorBeforeCommandExecution with
            // the full exception text, so the hub gets an answer for this RequestId either way.
            try
            {
                result = await SystemCommandHandler(request, LoginConfig);
            }
            catch (Exception ex)
            {
                Logger.Error($"[{ServiceType}] [{LoginConfig.Username}] System command {request.SystemName}/{request.CommandName} failed.", ex);
                result = new SystemCommandResult(SystemCommandRequestResultType.FatalErrorBeforeCommandExecution, new { ExceptionData = ex.ToString() });
            }

            await _hub.Invoke("SystemCommandCompleted", request.RequestId, result);
        }

        /// <summary>
        /// Tells the hub that this service is alive, and which version runs on which machine.
        /// </summary>
        public async Task CallHomeAsync()
        {
            var version = await ServiceClient.GetVersion();
            await _hub.Invoke("CallHome", ServiceType, new ConnectorServiceCallHomeInfo
            {
                ComputerName = Environment.MachineName,
                IpAddress = GetIpAddress(),
                LoginName = LoginConfig.Username,
                LoginOrganization = LoginConfig.OrganizationName,
                LastCallHomeDateUtc = DateTime.UtcNow,
                ConnectorServiceVersion = version?.ToString(),
                ConnectorServiceStatus = ConnectorServiceStatus.Connected,
                SignalRConnectionId = _connection.ConnectionId,
                MaxDotNetFrameworkVersion = Environment.Version.ToString()
            });
        }

        /// <summary>
        /// Lists every address that DNS returns for this host, joined by commas. Any DNS failure
        /// gives null, so the call home is still sent.
        /// </summary>
        private static string GetIpAddress()
        {
            try
            {
                return string.Join(",", Array.ConvertAll(Dns.GetHostAddresses(Dns.GetHostName()), a => a.ToString()));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
