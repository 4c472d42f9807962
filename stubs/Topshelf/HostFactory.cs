// Stand-in for Topshelf's HostFactory (Topshelf is not served by NuGet). Runs the configured
// service in console mode: constructs it, starts it, waits until Ctrl+C, SIGTERM, the closing of
// stdin or HostControl.Stop(), then stops it. Windows service commands (install, start, ...) are
// not available.
using System;
using System.Linq;

namespace Topshelf
{
    public static class HostFactory
    {
        public static TopshelfExitCode Run(Action<HostConfigurator> configure)
        {
            var config = new HostConfigurator();
            try
            {
                configure(config);
            }
            catch (Exception e)
            {
                new ConsoleHost(config).Log("The service could not be configured.", e);
                return TopshelfExitCode.AbnormalExit;
            }

            var host = new ConsoleHost(config);

            // Options ("-name value") are ignored; the one command this host knows is "run".
            var command = Environment.GetCommandLineArgs().Skip(1).FirstOrDefault(a => !a.StartsWith("-"))?.ToLowerInvariant() ?? "run";
            switch (command)
            {
                case "run":
                    return host.Run();
                case "install":
                case "uninstall":
                case "start":
                case "stop":
                    host.Log($"'{command}' manages a Windows service, which this host does not do; run without a command to run in the console.");
                    return TopshelfExitCode.NotSupported;
                default:
                    host.Log($"Unknown command: '{command}'.");
                    return TopshelfExitCode.UnknownCommand;
            }
        }
    }
}
