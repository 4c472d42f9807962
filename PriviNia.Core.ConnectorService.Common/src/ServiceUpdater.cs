/*
 * Compares the version reported by a remote endpoint with the file version of the local service
 * executable and, when they differ, downloads a replacement exe, stops the Windows service,
 * overwrites the file and starts it again (installing it first if it is not registered).
 * CheckForUpdatesAsync drives the flow: HasUpdatesAvailable reads a CheckForUpdates flag from the
 * connector service config file and compares versions, then DownloadUpdates does the replacement.
 * Every HTTP call builds a fresh HttpClient through GetHttpClient, which adds a bearer token only
 * when exactly one login config is present. While the IPC client reports running services the
 * update is deferred, and a background task sets ShouldForceUpdate after a configurable grace
 * period so that a later check updates anyway.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;
using GnetLogger;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.Configuration;
using Newtonsoft.Json;

namespace PriviNia.Core.ConnectorService.Common
{
    public class ServiceUpdater
    {
        public ILogger Logger { get; } = new Logger(typeof(ServiceUpdater));

        public string UpdaterBaseUrl { get; }
        public int UpdateIntervalInMinutes { get; }
        public IServiceClient ServiceClient { get; }
        public IEnumerable<LoginConfig> LoginConfigs { get; }
        /// <summary>
        /// Used when the UpdateWaitGracePeriodInHours setting is missing, empty or unreadable.
        /// </summary>
        private const int DefaultUpdateWaitGracePeriodInHours = 4;
        /// <summary>
        /// One IPC client per updater: it answers whether services are running and receives the
        /// updating flag around a replacement.
        /// </summary>
        private readonly IpcClient _ipcClient = new IpcClient();

        public ServiceUpdater(string updaterBaseUrl, int updateIntervalInMinutes, IServiceClient serviceClient, IEnumerable<LoginConfig> loginConfigs)
        {
            UpdaterBaseUrl = updaterBaseUrl;
            UpdateIntervalInMinutes = updateIntervalInMinutes;
            ServiceClient = serviceClient;
            LoginConfigs = loginConfigs;
        }


        /// <summary>
        /// Skips the whole check while DownloadUpdates has IsCurrentlyUpdating set.
        /// </summary>
        public async Task CheckForUpdatesAsync()
        {
            if (IsCurrentlyUpdating)
            {
                return;
            }
            bool hasUpdates = await HasUpdatesAvailable();
            if (hasUpdates)
            {
                await DownloadUpdates();
            }
        }

        /// <summary>
        /// A new client is built for every request, with a 5-minute timeout. The trailing slash
        /// matters: relative paths such as "Token" then append to the base, so a base ending in
        /// "/api" resolves "Token" to "/api/Token" instead of replacing "api".
        /// </summary>
        private async Task<HttpClient> GetHttpClient()
        {
            HttpClient http = new HttpClient
            {
                Timeout = TimeSpan.FromMinutes(5),
                BaseAddress = new Uri(UpdaterBaseUrl + (UpdaterBaseUrl.EndsWith("/") ? string.Empty : "/")),
            };

            // The token request goes through this same client before the Authorization header
            // exists.
            var token = await GetTokenAsync(http);
            if (token != null)
            {
                http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            }

            return http;
        }

        /// <summary>
        /// Posts a password grant to the relative "Token" path. It yields null when LoginConfigs is
        /// null or has zero or several entries, on a non-success status, or on any exception, and
        /// callers then continue without an Authorization header.
        /// </summary>
        public async Task<string> GetTokenAsync(HttpClient http)
        {
            // With a null LoginConfigs the comparison is null == 1, which is false, so this
            // returns null.
            if (!(LoginConfigs?.Count() == 1))
            {
                return null;
            }

            var login = LoginConfigs.Single();
            var content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "password"),
                new KeyValuePair<string, string>("username", login.Username),
                new KeyValuePair<string, string>("password", login.Password)
            });
            try
            {
                var results = await http.PostAsync("Token", content);
                if (results.IsSuccessStatusCode)
                {
                    // The body is read as dynamic JSON and its access_token property becomes the
                    // bearer token.
                    dynamic jsonResults = await results.Content.ReadAsAsync<object>();
                    return jsonResults.access_token;
                }
            }
            catch (Exception e)
            {
                Logger.Warn("An error occurred when attempting to authenticate with Velrilin. Update will proceed as normal.", e);
                return null;
            }

            return null;
        }

        /// <summary>
        /// Steps run in order: config flag, working-directory check, remote version, local file
        /// version. It returns true when the versions are not RoughlyEquals or when the local exe
        /// is missing, and false on any exception.
        /// </summary>
        protected virtual async Task<bool> HasUpdatesAvailable()
        {
            // Defaults to enabled, so a config file that cannot be read still allows updates.
            string checkForUpdates = "true";

            try
            {
                // Single throws when the CheckForUpdates key is absent or duplicated; the catch
                // below then keeps "true". A missing configuration or appSettings element instead
                // yields null, which disables checking at the TryParse below.
                var checkForUpdatesConfig = XDocument.Load(Path.Combine(new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName, "PriviNia.Core.ConnectorService.exe.config")).Element("configuration")?.Element("appSettings")?.Elements().Single(e => e.Attribute("key").Value.Equals("CheckForUpdates")).Attribute("value").Value;
                checkForUpdates = checkForUpdatesConfig;
            }
            catch (Exception e)
            {
                Logger.Error("Unable to load configuration file for " + ServiceClient.ServiceInfo.Name + ". Updates will be downloaded automatically.", e);
            }

            // TryParse leaves false for null or any text other than a case-insensitive "true", so
            // such values turn updates off.
            bool.TryParse(checkForUpdates, out bool isCheckingForUpdates);
            if (!isCheckingForUpdates)
            {
                Logger.Trace("Service is not configured to update automatically.");
                return false;
            }

            try
            {
                var entryAssembly = Assembly.GetEntryAssembly();
                // Required because the exe lookup below uses a relative file name, which resolves
                // against the current directory.
                if (entryAssembly != null && Path.GetDirectoryName(entryAssembly.Location) != Directory.GetCurrentDirectory())
                {
                    Logger.Warn($"The current working directory has changed from {Path.GetDirectoryName(entryAssembly.Location)} to {Directory.GetCurrentDirectory()}. An update will not be performed; the working directory will change back after its active service run finishes.");
                    // Should not update if working directory isn't what it started in
                    return false;
                }

                Logger.Trace("Checking to see if there are updates.");
                var checkVersion = await GetVersion();
                Logger.Trace($"Current Working Directory: {Directory.GetCurrentDirectory()}. Filename: {ServiceClient.ServiceInfo.Name}");
                // Relative name, so it is looked up in the current directory, which the check
                // above ties to the entry assembly's folder.
                var file = new FileInfo($"{ServiceClient.ServiceInfo.Name}.exe");
                if (!file.Exists)
                {
                    Logger.Warn(
                        $"Did not find the file {ServiceClient.ServiceInfo.Name} for checking current version. Doing an update to the current version ({checkVersion}) in an attempt to recover.");
                    return true;
                }
                // ProductVersion must parse as a Version; if it does not, the exception is logged
                // as critical and no update happens.
                Version currentVersion = new Version(FileVersionInfo.GetVersionInfo(file.FullName).ProductVersion);
                Logger.Trace($"The running version of {ServiceClient.ServiceInfo.Name} is {currentVersion}");
                Logger.Trace($"Current version of {ServiceClient.ServiceInfo.Name} according to Velrilin API is {checkVersion}");
                return !RoughlyEquals(checkVersion, currentVersion);
            }
            catch (Exception e)
            {
                Logger.Critical($"An error occurred when trying to check for updates for {ServiceClient.ServiceInfo.Name}.", e);
                return false;
            }
        }

        protected Task<Version> GetVersion()
        {
            return GetVersion(ServiceClient.ServiceInfo.VersionEndpoint);
        }

        /// <summary>
        /// The endpoint must return a JSON string; for example the body "\"2.1.0\"" deserializes to
        /// "2.1.0" and becomes Version 2.1.0. A non-success status throws here.
        /// </summary>
        protected async Task<Version> GetVersion(string versionEndpoint)
        {
            var results = await (await GetHttpClient()).GetAsync(versionEndpoint);
            results.EnsureSuccessStatusCode();
            var content = await results.Content.ReadAsStringAsync();
            return new Version(JsonConvert.DeserializeObject<string>(content));
        }

        protected static bool RoughlyEquals(Version version1, Version version2)
        {
            int[] wildcardValues = { 0, -1 };
            if (version1.Major != version2.Major)
            {
                return false;
            }
            if (version1.Minor != version2.Minor)
            {
                return false;
            }
            if (version1.Build != version2.Build)
            {
                if (!wildcardValues.Contains(version1.Build) || !wildcardValues.Contains(version2.Build))
                {
                    return false;
                }
            }
            if (version1.Revision != version2.Revision)
            {
                if (!wildcardValues.Contains(version1.Revision) || !wildcardValues.Contains(version2.Revision))
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsCurrentlyUpdating { get; private set; }

        /// <summary>
        /// Returns true only after the exe was written and the service started. A deferral or an
        /// error returns false.
        /// </summary>
        private async Task<bool> DownloadUpdates()
        {
            try
            {
                IsCurrentlyUpdating = true;
                var servicePath = GetServiceExePath();
                bool serviceExists = servicePath != null;
                // With no registered service, the exe is written under its bare name in the
                // current directory.
                var exePath = servicePath ?? ServiceClient.ServiceInfo.Name + ".exe";
                // Proceeds when the grace period has already expired or when no services are
                // running. Otherwise it falls through to schedule the deferral.
                if (ShouldForceUpdate || !_ipcClient.IsRunningServices())
                {
                    _ipcClient.SetIsUpdating(true);
                    // The download finishes before the service is stopped, so a failed download
                    // leaves the running service untouched.
                    byte[] zipContents = await DownloadConnectorServiceUpdateExecutable();

                    await ServiceClient.StopService();

                    // Just overwrite the existent exe file
                    File.WriteAllBytes(exePath, zipContents);
                    if (serviceExists)
                    {
                        await ServiceClient.StartService();
                    }
                    else
                    {
                        // An unregistered service is installed before it is started.
                        await ServiceClient.InstallService();
                        await ServiceClient.StartService();
                    }

                    // Clears the force flag so the next deferral starts a fresh grace period.
                    ShouldForceUpdate = false;
                    return true;
                }

                // Only one grace-period task is scheduled at a time.
                // SetForceUpdateAfterGracePeriod nulls this reference when it finishes.
                if (ForceUpdateTask == null)
                {
                    ForceUpdateTask = Task.Factory.StartNew(SetForceUpdateAfterGracePeriod, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                }

                return false;
            }
            catch (Exception e)
            {
                Logger.Error($"An error occurred when trying to update {ServiceClient.ServiceInfo.Name}.", e);
                return false;
            }
            finally
            {
                // Runs on the success, deferral and error paths, so both updating flags are always
                // cleared.
                _ipcClient.SetIsUpdating(false);
                IsCurrentlyUpdating = false;
            }
        }

        private Task ForceUpdateTask { get; set; }
        private bool ShouldForceUpdate { get; set; }

        /// <summary>
        /// After the configured number of hours, sets the flag that lets the next DownloadUpdates
        /// skip the running-services check. It then drops the task reference so a new deferral can
        /// be scheduled.
        /// </summary>
        private async Task SetForceUpdateAfterGracePeriod()
        {
            Logger.Info($"New update available, but currently running services. If services are still running in {DefaultUpdateWaitGracePeriodInHours} hours an update will be forced");
            await Task.Delay(TimeSpan.FromHours(GetUpdateWaitGracePeriodInHours()));
            ShouldForceUpdate = true;
            ForceUpdateTask.Dispose();
            ForceUpdateTask = null;
        }
        /// <summary>
        /// Finds the service by name through WMI Win32_Service and returns the executable part of
        /// its PathName. A quoted value such as "\"X\\svc.exe\" -run" returns the text inside the
        /// first quotes. An unquoted value is cut at the first space.
        /// </summary>
        public string GetServiceExePath()
        {
            var serviceName = ServiceClient.ServiceInfo.Name;
            var query = new ManagementObjectSearcher("SELECT * FROM Win32_Service");
            var services = query.Get().Cast<ManagementObject>();
            var service = services.FirstOrDefault(c => c["Name"].Equals(serviceName));
            // Null when no service matches the name or PathName is not a string. Callers then
            // treat the service as not installed.
            var path = service?["PathName"] as string;

            if (path == null)
            {
                return null;
            }

            return path.StartsWith("\"") ?
                path.Split(new[] { '"' }, StringSplitOptions.RemoveEmptyEntries)[0] :
                path.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0];
        }


        private Task<byte[]> DownloadConnectorServiceUpdateExecutable()
        {
            string url = ServiceClient.ServiceInfo.DownloadEndpoint;

            // The organization name is URL-encoded and added as a query string only when exactly
            // one login config exists.
            if (LoginConfigs?.Count() == 1)
            {
                url += "?OrganizationName=" + HttpUtility.UrlEncode(LoginConfigs.Single().OrganizationName);
            }
            return DownloadFile(url);
        }

        /// <summary>
        /// Resolved against the base address. The whole response body is buffered into memory.
        /// </summary>
        private async Task<byte[]> DownloadFile(string relativePath)
        {
            var results = await (await GetHttpClient()).GetAsync(relativePath);
            results.EnsureSuccessStatusCode();
            return await results.Content.ReadAsByteArrayAsync();
        }

        /// <summary>
        /// A missing key makes SingleOrDefault return null, and the following Attribute call throws
        /// into the catch, so that case and read errors fall back to the default with a warning. An
        /// empty value logs and also uses the default, and a non-integer value silently does the
        /// same.
        /// </summary>
        private int GetUpdateWaitGracePeriodInHours()
        {
            try
            {
                var configUpdateWaitGracePeriodInHours = XDocument.Load(Path.Combine(new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName, "PriviNia.Core.ConnectorService.exe.config")).Element("configuration")?.Element("appSettings")?.Elements().SingleOrDefault(e => e.Attribute("key").Value.Equals("UpdateWaitGracePeriodInHours")).Attribute("value").Value;
                if (string.IsNullOrWhiteSpace(configUpdateWaitGracePeriodInHours))
                {
                    Logger.Info($"Configuration does not have value for `UpdateWaitGracePeriodInHours` using default value of {DefaultUpdateWaitGracePeriodInHours}");
                }
                else
                {
                    if (int.TryParse(configUpdateWaitGracePeriodInHours, out int x))
                    {
                        return x;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Warn($"Unable to get configuration value `UpdateWaitGracePeriodInHours`. Using default update wait grace period of {DefaultUpdateWaitGracePeriodInHours} hours", e);
            }
            return DefaultUpdateWaitGracePeriodInHours;
        }
    }
}
