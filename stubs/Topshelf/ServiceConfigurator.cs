// Stand-in for Topshelf's ServiceConfigurator<T> (Topshelf is not served by NuGet): collects how
// the host constructs, starts and stops one service of type T.
using System;

namespace Topshelf
{
    public class ServiceConfigurator<T> where T : class
    {
        internal Func<T> Factory { get; private set; }
        internal Func<T, HostControl, bool> Start { get; private set; }
        internal Action<T, HostControl> Stop { get; private set; }

        public void ConstructUsing(Func<T> factory)
        {
            Factory = factory;
        }

        public void WhenStarted(Func<T, HostControl, bool> start)
        {
            Start = start;
        }

        public void WhenStarted(Action<T> start)
        {
            Start = (service, host) =>
            {
                start(service);
                return true;
            };
        }

        public void WhenStopped(Action<T> stop)
        {
            Stop = (service, host) => stop(service);
        }
    }
}
