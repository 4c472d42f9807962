// Stand-in for Topshelf's console host (Topshelf is not served by NuGet): runs one service in the
// current process until it is asked to stop.
using System;
using System.Threading;

using log4net;

namespace Topshelf
{
    internal class ConsoleHost : HostControl
    {
        private const string MonoPosix = ", Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756";

        private readonly HostConfigurator _config;
        private readonly ManualResetEvent _stopRequested = new ManualResetEvent(false);

        public ConsoleHost(HostConfigurator config)
        {
            _config = config;
        }

        private string Name => _config.ServiceName ?? _config.DisplayName ?? AppDomain.CurrentDomain.FriendlyName;

        public TopshelfExitCode Run()
        {
            if (_config.Build == null)
            {
                Log($"The service {Name} is not configured (no ConstructUsing).");
                return TopshelfExitCode.ServiceNotConfigured;
            }

            Log($"Starting {Name} ({_config.DisplayName}: {_config.Description}) in console mode. Press Ctrl+C to stop.");

            (object Service, Func<HostControl, bool> Start, Action<HostControl> Stop) service;
            try
            {
                service = _config.Build();
                if (!service.Start(this))
                {
                    Log($"The service {Name} did not start.");
                    return TopshelfExitCode.StartServiceFailed;
                }
            }
            catch (Exception e)
            {
                Log($"The service {Name} failed to start.", e);
                return TopshelfExitCode.StartServiceFailed;
            }

            Log($"The service {Name} is running.");
            WatchForStop();
            _stopRequested.WaitOne();

            Log($"Stopping {Name}.");
            try
            {
                service.Stop(this);
            }
            catch (Exception e)
            {
                Log($"The service {Name} failed to stop.", e);
                return TopshelfExitCode.StopServiceFailed;
            }

            Log($"The service {Name} has stopped.");
            return TopshelfExitCode.Ok;
        }

        public void RequestAdditionalTime(TimeSpan timeRemaining)
        {
            // Nothing times out the start in console mode.
        }

        public void Stop()
        {
            _stopRequested.Set();
        }

        /// <summary>Ctrl+C, SIGTERM (Mono) and the end of stdin each ask the host to stop.</summary>
        private void WatchForStop()
        {
            // Ctrl+C typed in a terminal arrives as Console.CancelKeyPress; a SIGINT or SIGTERM sent
            // to the process is caught under Mono through Mono.Posix, which comes with Mono.
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                Stop();
            };

            var signalType = Type.GetType("Mono.Unix.UnixSignal" + MonoPosix);
            var signumType = Type.GetType("Mono.Unix.Native.Signum" + MonoPosix);
            if (signalType != null && signumType != null)
            {
                foreach (var signum in new[] { "SIGINT", "SIGTERM" })
                {
                    var signal = (WaitHandle)Activator.CreateInstance(signalType, Enum.Parse(signumType, signum));
                    StartThread(() =>
                    {
                        signal.WaitOne();
                        Stop();
                    });
                }
            }

            // Stdin that is /dev/null (a background or service start) or not open never closes;
            // only a terminal or a pipe is watched.
            var stdin = Type.GetType("Mono.Unix.UnixPath" + MonoPosix)?.GetMethod("TryReadLink", new[] { typeof(string) })
                ?.Invoke(null, new object[] { "/proc/self/fd/0" }) as string;
            if (stdin != null && stdin != "/dev/null")
            {
                StartThread(() =>
                {
                    while (Console.In.ReadLine() != null)
                    {
                    }

                    Log("Stdin was closed.");
                    Stop();
                });
            }
        }

        private static void StartThread(ThreadStart work)
        {
            new Thread(work) { IsBackground = true }.Start();
        }

        public void Log(string message, Exception e = null)
        {
            if (_config.LogsToLog4Net)
            {
                var log = LogManager.GetLogger("Topshelf");
                if (e == null)
                    log.Info(message);
                else
                    log.Error(message, e);
            }
            else
            {
                Console.WriteLine(e == null ? message : message + Environment.NewLine + e);
            }
        }
    }
}
