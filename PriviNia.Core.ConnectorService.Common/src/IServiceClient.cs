
/*
 * Declares asynchronous install, start, stop and restart operations, plus a version lookup, for
 * the service described by ServiceInfo.
 */
using System;
using System.Threading.Tasks;

namespace PriviNia.Core.ConnectorService.Common {
    public interface IServiceClient
    {
        ServiceInfo ServiceInfo { get; }

        Task RestartService();
        Task StopService();
        Task StartService();
        Task InstallService();
        Task<Version> GetVersion();
    }
}
