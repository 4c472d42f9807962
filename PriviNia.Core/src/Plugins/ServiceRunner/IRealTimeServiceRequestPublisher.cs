/*
 * Raises an event carrying RealTimeServiceEventArgs when a real-time service request is received.
 */
using System;

namespace PriviNia.Core.Plugins.ServiceRunner
{
    public interface IRealTimeServiceRequestPublisher
    {
        event EventHandler<RealTimeServiceEventArgs> RealTimeServiceRequestReceived;
    }
}
