// Stand-in for Topshelf's HostControl, ServiceControl and TopshelfExitCode (Topshelf is not
// served by NuGet). Only the members that the Connector Service and its Monitor use.
using System;

namespace Topshelf
{
    /// <summary>Handed to the service's start callback; lets it ask the host to stop.</summary>
    public interface HostControl
    {
        /// <summary>Windows would extend the start timeout; in console mode nothing waits.</summary>
        void RequestAdditionalTime(TimeSpan timeRemaining);

        /// <summary>Asks the host to stop the service and return from HostFactory.Run.</summary>
        void Stop();
    }

    /// <summary>A service class that starts and stops itself (x.Service&lt;T&gt;()).</summary>
    public interface ServiceControl
    {
        bool Start(HostControl hostControl);
        bool Stop(HostControl hostControl);
    }

    /// <summary>What HostFactory.Run returns.</summary>
    public enum TopshelfExitCode
    {
        Ok = 0,
        AbnormalExit = 1,
        ServiceNotConfigured = 2,
        StartServiceFailed = 3,
        StopServiceFailed = 4,
        UnknownCommand = 5,
        NotSupported = 6
    }
}
