using System;
using System.Threading.Tasks;

using PriviNia.Core.ConnectorService.Common;

namespace PriviNia.Core.ConnectorService
{
    /// <summary>
    /// Lets the Connector Service install, start and update its Monitor.
    /// </summary>
    public class ConnectorServiceMonitorClient : ServiceClient
    {
        public ConnectorServiceMonitorClient() : base(ServiceInfo.ConnectorServiceMonitor)
        {
        }

        /// <summary>
        /// The version of this process (the Connector Service), which the call home reports.
        /// </summary>
        public override Task<Version> GetVersion()
        {
            return Task.FromResult(Program.CurrentVersion);
        }
    }
}
