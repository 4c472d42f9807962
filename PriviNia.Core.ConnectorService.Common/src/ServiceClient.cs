/*
 * Controls Windows services by running cmd.exe commands. ServiceInfo holds exactly two fixed
 * descriptors, since its constructor is private; each gives the service name and the relative
 * download and version endpoints. ServiceClient wraps one descriptor: its stop, start, restart and
 * install methods all go through RunCommand, which starts cmd.exe hidden, logs each line of its
 * standard output and waits for it to exit. GetVersion is left for subclasses to supply.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using GnetLogger;

namespace PriviNia.Core.ConnectorService.Common
{
    public class ServiceInfo
    {
        public string Name { get; }
        public string DownloadEndpoint { get; }
        public string VersionEndpoint { get; }
        private ServiceInfo(string name,string downloadEndpoint, string versionEndpoint)
        {
            Name = name;
            this.DownloadEndpoint = downloadEndpoint;
            this.VersionEndpoint = versionEndpoint;
        }

        public static ServiceInfo ConnectorService { get; } = new ServiceInfo("PriviNia.Core.ConnectorService", "Download/ConnectorService", "Download/ConnectorServiceVersion");
        public static ServiceInfo ConnectorServiceMonitor { get; } = new ServiceInfo("PriviNia.Core.ConnectorService.Monitor","Download/ConnectorServiceMonitor", "Download/ConnectorServiceMonitorVersion");
    }

    public abstract class ServiceClient:IServiceClient
    {
        public  ServiceInfo ServiceInfo { get; }

        public ILogger Logger { get; } = new Logger(typeof(ServiceClient));
        
        public ServiceClient(ServiceInfo serviceInfo)
        {
            if (serviceInfo == null) throw new ArgumentNullException(nameof(serviceInfo));
            this.ServiceInfo = serviceInfo;
        }

        public string ServiceName
        {
            get
            {
                return this.ServiceInfo.Name;
            }
        }
        public abstract Task<Version> GetVersion();
        
        public async Task RestartService()
        {
            // cmd's && runs net start only when net stop reports success.
            await RunCommand("/C net stop " + ServiceName + " && net start " + ServiceName);
        }

        public async Task InstallService()
        {
           // The executable is named by service name alone, so cmd resolves it from the working
           // directory or PATH.
           await RunCommand("/C " + ServiceName + ".exe install");
        }


        /// <summary>
        /// Only an exception thrown while starting or reading the process leads to a retry; the
        /// command's exit code is not read. The counter goes 0 to 5 with a 5-second pause before
        /// each retry, so there are at most six attempts. After the last one fails, the method
        /// returns without an error.
        /// </summary>
        private async Task RunCommand(string command, int counter = 0)
        {
            Logger.Trace($"Running command {command}.");

            try
            {
                var proc = new Process();
                var startInfo = new ProcessStartInfo
                {
                    CreateNoWindow = true,
                    FileName = "cmd.exe",
                    Arguments = command,
                    LoadUserProfile = false,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    RedirectStandardOutput = true,
                };
                proc.StartInfo = startInfo;
                proc.Start();
                // Standard output is drained before WaitForExit, so a process that writes a lot
                // cannot stall on a full pipe.
                while (!proc.StandardOutput.EndOfStream)
                {
                    Logger.Info(await proc.StandardOutput.ReadLineAsync());
                }
                proc.WaitForExit();
            }
            catch (Exception ex)
            {
                if (counter >= 5) return;
                Logger.Warn("Command failed - attempting to retry.", ex);

                counter++;
                await Task.Delay(5000);
                await RunCommand(command, counter);
            }

        }

        public async Task StopService()
        {
           await RunCommand("/C net stop " + ServiceName);
        }

        public async Task StartService()
        {
            await RunCommand("/C net start " + ServiceName);
        }
    }
}
