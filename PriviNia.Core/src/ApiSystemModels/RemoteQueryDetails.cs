/*
 * Pairs a remote database connection type with the action kind to perform.
 */
using PriviNia.Core.ConfigModels.DataDirect;

namespace PriviNia.Core.ApiSystemModels
{
    public class RemoteQueryDetails
    {
        public RemoteDatabaseQueryConnection ConnectionType { get; set; }
        public ActionKind ActionKind { get; set; }
    }
}
