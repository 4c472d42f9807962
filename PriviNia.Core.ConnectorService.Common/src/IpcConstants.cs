namespace PriviNia.Core.ConnectorService.Common
{
    public static class IpcConstants
    {
        public const string PortName = "VelrilinAgentChannel";

        public static string GetObjectUri(string remoteObject)
        {
            return $"ipc://{PortName}/{remoteObject}.rem";
        }
    }
}
