/*
 * Client side of the IPC link to a single UpdateInfo object that another process publishes. The
 * constructor registers a named client channel and, unless UpdateInfo is already served in this
 * process, maps the type to its IPC URI. Each call builds a fresh proxy. When the server cannot be
 * reached, reads return false, writes are dropped and GetUpdateInfo may return null, so callers
 * never see remoting exceptions from IsRunningServices or SetIsUpdating.
 */
using System;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace PriviNia.Core.ConnectorService.Common
{
    public class IpcClient
    {
        private IpcClientChannel ClientChannel { get; set; }

        public IpcClient()
        {

            // Named as .NET names it by default: under Mono an unnamed IPC channel is "unix", the
            // name of the IpcServer's channel, and a second channel of one name is refused.
            ClientChannel = new IpcClientChannel(new System.Collections.Hashtable { ["name"] = "ipc client" }, null);
            ChannelServices.RegisterChannel(ClientChannel);

           var remoteType= new WellKnownClientTypeEntry(typeof (UpdateInfo), IpcConstants.GetObjectUri("UpdateInfo"));
           // When this process itself serves UpdateInfo as a well-known service type, registering
           // it as a client type too would clash, so registration stops here.
           if (RemotingConfiguration.GetRegisteredWellKnownServiceTypes().Any(entry=>entry.ObjectType==remoteType.ObjectType))
                return;
           
            RemotingConfiguration.RegisterWellKnownClientType(typeof(UpdateInfo), IpcConstants.GetObjectUri("UpdateInfo"));
        }

        public bool IsRunningServices()
        {
            var updateInfo = CreateUpdateInfoReference();
            if (updateInfo == null) return false;

            // Activator.GetObject only builds a proxy; the server is first contacted when a member
            // is used, so the failure to guard against happens on this property read.
            try
            {
                return updateInfo.IsRunningServices;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// The proxy can be null, and its members can still throw if the server is gone.
        /// </summary>
        public UpdateInfo GetUpdateInfo()
        {

            return CreateUpdateInfoReference();
        }

        public void SetIsUpdating(bool isUpdating)
        {
            var updateInfo = CreateUpdateInfoReference();
            if (updateInfo == null) return;

            try
            {
                updateInfo.SetIsUpdating(isUpdating);
            }
            catch (Exception)
            {
            }
        }

        private static UpdateInfo CreateUpdateInfoReference()
        {
            try
            {
                return (UpdateInfo) Activator.GetObject(typeof (UpdateInfo), IpcConstants.GetObjectUri("UpdateInfo"));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
