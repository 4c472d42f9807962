/*
 * Reads the connector's stored login from a fixed subkey under HKEY_LOCAL_MACHINE and keeps it in
 * static properties that every caller in the process shares. Init must run before GetLoginConfig
 * or AddEmbeddedCredentials; until then Username and Password are null and AddEmbeddedCredentials
 * returns its input unchanged. The password is stored Base64-encoded and is decoded on read.
 * BaseUrl is not cached: each access reloads the service's .exe.config next to the entry assembly
 * and prefers the DefaultBaseUrl setting over UpdaterBaseUrl.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.Plugins.Configuration;
using Microsoft.Win32;

namespace PriviNia.Core.ConnectorService.Common
{
    public static class CredentialManagement
    {
        private const string DefaultBaseUrlKey = "DefaultBaseUrl";

        public static string Password { get; set; }

        public static string Username { get; set; }
        public static string OrganizationName { get; set; }
        public static string BaseUrl => GetBaseUrl();

        public static void Init()
        {
            // Username is loaded first so that the warning in GetPassword can name the user.
            Username = GetUsername();
            Password = GetPassword();
            OrganizationName = GetOrganizationName();
        }


        private static string GetPassword()
        {
            var password = GetRegistryValue<string>("Rkey", false);
            // The "Rkey" value holds the UTF-8 password as Base64; a value that is not valid
            // Base64 throws FormatException out of Init.
            if (password != null) return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(password));
            
            Logger.Warn($"No Velrilin Credentials Found for user {Username}.");
            return null;
        }

        /// <summary>
        /// An explicit baseUrl wins; otherwise BaseUrl is evaluated here, which reads the config
        /// file and can throw if UpdaterBaseUrl is needed but absent.
        /// </summary>
        public static LoginConfig GetLoginConfig(string baseUrl = null)
        {
            return new LoginConfig
            {
                Username = Username,
                Password = Password,
                OrganizationName = OrganizationName,
                Name = "EmbeddedCredentials",
                RootUrl = baseUrl ?? BaseUrl
            };
        }

        /// <summary>
        /// Adds the embedded login only when both username and password are non-empty and no
        /// existing entry has the same username (case-sensitive match). In every other case the
        /// caller's array is returned as is; otherwise a new, longer array is returned.
        /// </summary>
        public static LoginConfig[] AddEmbeddedCredentials(LoginConfig[] logins, string baseUrl = null)
        {
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password)) return logins;
            if (logins.Any(x => x.Username == Username)) return logins;

            var newLogins = logins.ToList();
            newLogins.Add(GetLoginConfig(baseUrl));

            return newLogins.ToArray();
        }

        /// <summary>
        /// A missing subkey or value is turned into an exception that the catch below logs, as is a
        /// value that cannot be cast to T. With failIfNotFound false the caller gets default(T),
        /// which is null for string.
        /// </summary>
        public static T GetRegistryValue<T>(string key, bool failIfNotFound = true)
        {
            try
            {
                using (var rgkey = Registry.LocalMachine.OpenSubKey(@"Software\Velrilin\ConnectorService"))
                {
                    var registryValue = (T)rgkey?.GetValue(key);
                    if (registryValue == null)
                    {
                        throw new Exception($"Unable to get Velrilin {key} from the registry.");
                    }

                    return registryValue;
                }
            }
            catch (Exception e)
            {
                Logger.Error("Error getting Velrilin username",e);

                if (failIfNotFound)
                    throw;

                return default(T);
            }
        }

        private static string GetUsername()
        {
            return GetRegistryValue<string>("Username", false);
        }


        private static string GetOrganizationName()
        {
            return GetRegistryValue<string>("Organization", false);
        }

        private static string GetBaseUrl()
        {
            var baseUrl = GetDefaultBaseUrl();

            if (!string.IsNullOrWhiteSpace(baseUrl))
            {
                return baseUrl + (baseUrl.EndsWith("/") ? string.Empty : "/");
            }
            //important that we only grab the update url from the services .config file 
            //because if we get it from the ConnectorService.Updater app which is where this code is executed, we will get .config settings from the updater and not Velrilin connector.
            var currentInfo = new FileInfo(Assembly.GetEntryAssembly().Location);
            var configPath = Path.Combine(currentInfo.DirectoryName, "PriviNia.Core.ConnectorService.exe.config");
           
            // Single throws unless exactly one appSettings entry has the key UpdaterBaseUrl, and
            // nothing here catches it, so the BaseUrl getter throws too. This value gets no
            // trailing slash added.
            var url = XDocument.Load(configPath)
                                            .Element("configuration")
                                            ?.Element("appSettings")
                                            ?.Elements()
                                            .Single(e => e.Attribute("key").Value.Equals("UpdaterBaseUrl"))
                                            .Attribute("value")
                                            .Value;


            return url;
        }


        private static string GetDefaultBaseUrl()
        {
            try
            {

                var path = new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName;
                var configPath = Path.Combine(path, "PriviNia.Core.ConnectorService.exe.config");
                // SingleOrDefault gives null when the key is absent, and the caller then falls
                // back. Duplicate keys or an unreadable file land in the catch and yield an empty
                // string.
                var defaultBaseUrl = XDocument.Load(configPath)
                    ?.Element("configuration")
                    ?.Element("appSettings")
                    ?.Elements()
                    .SingleOrDefault(e => e.Attribute("key") != null && e.Attribute("key").Value.Equals(DefaultBaseUrlKey))
                    ?.Attribute("value")
                    ?.Value;

                return defaultBaseUrl;
            }
            catch (Exception ex)
            {
                Logger.Error("Error getting the default base URL", ex);
                return string.Empty;
            }
        }
        public static ILogger Logger { get; } = new Logger(typeof(CredentialManagement));
    }
}
