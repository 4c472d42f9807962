using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace PriviNia.Core.ConnectorService.Common
{

    public class IpcServer
    {
        private IpcServerChannel ServerChannel { get; set; }

        private UpdateInfo UpdateInfo { get; set; }
        public IpcServer()
        {
            ServerChannel = new IpcServerChannel(IpcConstants.PortName);
            ChannelServices.RegisterChannel(ServerChannel);

            // The port name is fixed, and one instance is marshalled under it. Every client
            // therefore reads and writes the same flags held in this process. (No well-known
            // service type is registered for the URI: Mono makes its identity at once, so the
            // Marshal below would find the URI in use; .NET serves the marshalled instance anyway.)
            UpdateInfo = new UpdateInfo();
            RemotingServices.Marshal(UpdateInfo, "UpdateInfo.rem");
        }

        public void SetIsRunningServices(bool isRunning)
        {
            UpdateInfo.IsRunningServices = isRunning;
        }

        public bool IsUpdating()
        {
            // Reads the flag through the IPC URI. From here on, the field holds that proxy rather
            // than the instance created in the constructor.
            UpdateInfo = (UpdateInfo) Activator.GetObject(typeof(UpdateInfo),IpcConstants.GetObjectUri("UpdateInfo"));
            return UpdateInfo.IsUpdating;
        }

    }
}
