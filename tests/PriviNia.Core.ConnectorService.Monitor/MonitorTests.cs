/*
 * End-to-end tests for the Monitor exe. Each test copies the Monitor, its config, cmd.exe and the
 * connector exe into a fresh temp folder, writes the connector's config there, and runs the
 * Monitor under mono with that folder as its working directory. Updater serves the token, version
 * and download routes on loopback and records each path asked for. The service-control.log in the
 * folder shows which service commands ran. One test instead loads the Monitor assembly into a
 * separate AppDomain and calls its private ParseConfig by reflection. Dispose deletes the folder.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using PriviNia.Core.ConnectorService.Monitor;
using PriviNia.Core.Plugins.Configuration;

using Xunit;

namespace PriviNia.Tests.ConnectorServiceMonitor
{
    /// <summary>
    /// Runs the Monitor as it is deployed: its exe in a folder beside PriviNia.Core.ConnectorService.exe,
    /// that program's config and the cmd.exe service-control stand-in, with the working directory there.
    /// </summary>
    public sealed class MonitorTests : IDisposable
    {
        private const string Connector = "PriviNia.Core.ConnectorService";
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The GUID gives each test instance its own folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "monitor-" + Guid.NewGuid().ToString("N"));

        public MonitorTests()
        {
            Directory.CreateDirectory(_dir);
            // File.Copy throws if any of these files is missing from the test output folder, and
            // that fails the test in its constructor.
            foreach (var file in new[] { "PriviNia.Core.ConnectorService.Monitor.exe", "PriviNia.Core.ConnectorService.Monitor.exe.config", "cmd.exe", Connector + ".exe" })
                File.Copy(Path.Combine(Bin, file), Path.Combine(_dir, file));
        }

        public void Dispose() => Directory.Delete(_dir, true);

        private string ConnectorExe => Path.Combine(_dir, Connector + ".exe");

        /// <summary>
        /// UpdaterBaseUrl and CheckForUpdateMinutesInterval are written only when given, and
        /// CheckForUpdates is always true; the one login's rootUrl is the updater URL, or port 1 on
        /// loopback when there is none.
        /// </summary>
        private void WriteConnectorConfig(string updaterUrl, string interval = null) => File.WriteAllText(ConnectorExe + ".config",
            $@"<configuration><appSettings>{(updaterUrl == null ? "" : $"<add key='UpdaterBaseUrl' value='{updaterUrl}' />")}<add key='CheckForUpdates' value='true' />" +
            $@"{(interval == null ? "" : $"<add key='CheckForUpdateMinutesInterval' value='{interval}' />")}</appSettings>" +
            $@"<priviNia><logins><add organizationName='Acme' userName='acme' password='pw' rootUrl='{updaterUrl ?? "http://127.0.0.1:1/"}' /></logins></priviNia></configuration>");

        [Theory]
        [InlineData(null, 15)]
        [InlineData("5", 5)]
        public void ReadsTheConnectorsConfigBesideItself(string interval, int expected)
        {
            WriteConnectorConfig("http://127.0.0.1:5080/", interval);
            // Setting ApplicationBase to Bin makes the Monitor's dependencies load from the test
            // output folder.
            var domain = AppDomain.CreateDomain("monitor", null, new AppDomainSetup { ApplicationBase = Bin });
            try
            {
                // ParseConfig reads the folder of the entry assembly: any exe of the folder run there makes it so.
                domain.ExecuteAssembly(Path.Combine(_dir, "cmd.exe"));
                // The result comes back across the domain boundary as a plain string through
                // SetData and GetData.
                domain.DoCallBack(ParseConfigInDomain);
                // The expected value is the update URL, the interval, and the login's four fields,
                // with the same layout ParseConfigInDomain builds.
                Assert.Equal($"http://127.0.0.1:5080/|{expected}|Acme acme pw http://127.0.0.1:5080/", domain.GetData("config"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void ParseConfigInDomain()
        {
            // Program is not public, so the test looks it up by its full name.
            var program = typeof(MonitorHost).Assembly.GetType("PriviNia.Core.ConnectorService.Monitor.Program");
            // ParseConfig is static and non-public and takes no arguments.
            var config = program.GetMethod("ParseConfig", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            object Read(string name) => config.GetType().GetProperty(name).GetValue(config);
            var login = ((LoginConfig[])Read("Logins")).Single();
            AppDomain.CurrentDomain.SetData("config", $"{Read("UpdateUrl")}|{Read("UpdateInterval")}|{login.OrganizationName} {login.Username} {login.Password} {login.RootUrl}");
        }

        [Fact]
        public void InstallsANewerConnectorServiceAndStartsIt()
        {
            // The version far above the copied exe's leads the Monitor to download and install,
            // which the assertions below expect.
            using (var updater = new Updater("99.0.0.0", Encoding.UTF8.GetBytes("new connector")))
            {
                WriteConnectorConfig(updater.Url);
                // The run ends as soon as the log shows the start command.
                RunMonitor(() => File.Exists(ServiceControlLog) && File.ReadAllText(ServiceControlLog).Contains("net start " + Connector));

                Assert.Equal("new connector", File.ReadAllText(ConnectorExe));
                Assert.Contains("Download/ConnectorService", updater.Requests);
                // Each log line's first word is dropped, and what remains must be stop, install,
                // start, in that order.
                Assert.Equal(new[] { "net stop " + Connector, Connector + ".exe install", "net start " + Connector },
                    File.ReadAllLines(ServiceControlLog).Select(l => l.Substring(l.IndexOf(' ') + 1)));
            }
        }

        [Fact]
        public void LeavesTheConnectorServiceWhenTheVersionsMatch()
        {
            var installed = File.ReadAllBytes(ConnectorExe);
            // The server reports the same version as the copied exe, and its download body is
            // empty.
            using (var updater = new Updater(FileVersionInfo.GetVersionInfo(ConnectorExe).ProductVersion, new byte[0]))
            {
                WriteConnectorConfig(updater.Url);
                // A download would follow the version check at once; a second's wait lets it show.
                RunMonitor(() => updater.Requests.Contains("Download/ConnectorServiceVersion"), settle: 1000);

                // DoesNotContain compares whole queue entries, so the version route
                // "Download/ConnectorServiceVersion" does not match here.
                Assert.DoesNotContain("Download/ConnectorService", updater.Requests);
                Assert.Equal(installed, File.ReadAllBytes(ConnectorExe));
                // No log file means no service command ran.
                Assert.False(File.Exists(ServiceControlLog));
            }
        }

        [Fact]
        public void LogsAConfigWithoutUpdaterBaseUrl()
        {
            WriteConnectorConfig(null);
            // done never holds, so the wait ends when the Monitor exits or at the 30-second
            // deadline.
            var output = RunMonitor(() => false);

            Assert.Contains("ERROR PriviNia.Core.ConnectorService.Monitor.Program - Unable to Parse Config", output);
        }

        private string ServiceControlLog => Path.Combine(_dir, "service-control.log");

        /// <summary>Runs the Monitor until done() holds (then settle ms more) or it exits; closing stdin stops it.</summary>
        private string RunMonitor(Func<bool> done, int settle = 0)
        {
            // Both output handlers run on other threads and append here, so each append takes a
            // lock.
            var output = new StringBuilder();
            // The exe path is relative and resolves against WorkingDirectory.
            var start = new ProcessStartInfo("mono", "PriviNia.Core.ConnectorService.Monitor.exe")
            {
                WorkingDirectory = _dir,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // Its libraries stay in the test's folder.
            start.EnvironmentVariables["MONO_PATH"] = Bin;
            using (var process = Process.Start(start))
            {
                process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                // The loop polls every 100 ms and stops on exit, on done, or after 30 seconds.
                var deadline = DateTime.UtcNow.AddSeconds(30);
                while (!process.HasExited && !done() && DateTime.UtcNow < deadline)
                    Thread.Sleep(100);
                Thread.Sleep(settle);

                process.StandardInput.Close();
                // If the Monitor has not exited within 20 s of stdin closing, it is killed.
                if (!process.WaitForExit(20000))
                    process.Kill();
                // Unlike the timed overload, WaitForExit() with no timeout also waits for the
                // redirected output handlers to finish.
                process.WaitForExit();
            }

            lock (output)
                return output.ToString();
        }

        /// <summary>The updater's routes as the Monitor calls them, on 127.0.0.1; keeps each path asked for.</summary>
        private sealed class Updater : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();
            public string Url { get; }

            public Updater(string version, byte[] file)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
                probe.Stop();
                _listener.Prefixes.Add(Url);
                _listener.Start();
                Task.Run(() =>
                {
                    while (true)
                    {
                        HttpListenerContext context;
                        // GetContext blocks; it throws once Dispose closes the listener, and the
                        // return ends the loop.
                        try { context = _listener.GetContext(); }
                        catch (Exception) { return; }

                        // Leading and trailing slashes are trimmed and the query is ignored, so
                        // "/Token" is recorded as "Token".
                        var path = context.Request.Url.AbsolutePath.Trim('/');
                        Requests.Enqueue(path);
                        // Token returns a JSON access token, the version route returns the version
                        // as a JSON string, and the download route returns the file bytes; any
                        // other path gets null.
                        var body = path == "Token" ? Encoding.UTF8.GetBytes("{\"access_token\":\"token\"}")
                            : path == "Download/ConnectorServiceVersion" ? Encoding.UTF8.GetBytes($"\"{version}\"")
                            : path == "Download/ConnectorService" ? file : null;
                        // A null body means an unknown path, answered with 404.
                        context.Response.StatusCode = body == null ? 404 : 200;
                        context.Response.ContentType = path == "Download/ConnectorService" ? "application/octet-stream" : "application/json";
                        // An unknown path gets an empty body.
                        context.Response.OutputStream.Write(body ?? new byte[0], 0, body?.Length ?? 0);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose() => _listener.Close();
        }
    }
}
