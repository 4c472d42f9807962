/*
 * Names the connector service to the shared base client but answers GetVersion synchronously with
 * this process's entry assembly version, without calling the service.
 */
using System;
using System.Threading.Tasks;

using PriviNia.Core.ConnectorService.Common;

namespace PriviNia.Core.ConnectorService.Monitor
{
    public class ConnectorServiceClient : ServiceClient
    {
        public ConnectorServiceClient() : base(ServiceInfo.ConnectorService)
        {
        }

        public override Task<Version> GetVersion()
        {
            return Task.FromResult(Program.CurrentVersion);
        }
    }
}
