/*
 * Declares a single method that returns running-service entries as an array.
 */
using PriviNia.Core.ConnectorService.Common.HttpServer.Models;

namespace PriviNia.Core.ConnectorService.Common {
    public interface IRunningServiceInfoProvider
    {
        RunningServiceInfo[] GetRunningServices();
    }
}
