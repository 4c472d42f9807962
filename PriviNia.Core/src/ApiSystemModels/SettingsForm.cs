/*
 * Defines a settings model whose properties carry Title, Description and other attributes that
 * supply display text and hints for each entry, grouped into general base URLs and
 * connector-service settings. Single values sit directly on SettingsForm, while repeated or
 * grouped values use nested types: per-organization trace thresholds, per-system executable
 * entries, Cosmos DB connection values and FTP credentials. The class only holds data. Its one
 * behavior is VelrilinCosmosDbSettings.ToConnectionInfo, which copies four fields into a
 * Velrilin.Core.DocumentStorage.CosmosDbConnectionInfo. Nullable numbers and enums let an entry
 * hold null instead of a default value.
 */
using System;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.ApiSystemModels
{
    /// <summary>
    /// Every property has a public getter and setter with no validation, so any string, including
    /// null or empty, is stored as given.
    /// </summary>
    public class SettingsForm
    {
        #region General

        [Title("Portal base URL")]
        [Description("The base URL for the Portal. Example: https://portal.example/")]
        public string PortalBaseUrl { get; set; }

        [Title("AppNetwork base URL")]
        [Description("The base URL for the Portal. Example: https://api2.example/")]
        public string AppNetworkApiBaseUrl { get; set; }

        #endregion

        #region ConnectorService settings

        [Title("Connector Service Application Insights Instrumentation Key")]
        public string ConnectorServiceApplicationInsightsInstrumentationKey { get; set; }

        /// <summary>
        /// Null means no frequency is set, and nothing in this class requires a set value to be
        /// positive.
        /// </summary>
        [Title("Connector Service check for update frequency (minutes)")]
        public int? ConnectorServiceCheckForUpdateFrequencyInMinutes { get; set; }

        /// <summary>
        /// Measured in minutes, like the update frequency. It may be null, and zero or negative
        /// values are not rejected here.
        /// </summary>
        [Title("Connector Service check in frequency (minutes)")]
        public int? ConnectorServiceCheckInFrequencyInMinutes { get; set; }

        /// <summary>
        /// Values rise with severity, from Info at 40000 to Critical at 90000. All sits at
        /// int.MinValue, below every named level, and Off sits at int.MaxValue, above them, so in a
        /// numeric comparison All is lowest and Off is highest.
        /// </summary>
        public enum Log4NetTraceLevels
        {
            Off = int.MaxValue,
            All = int.MinValue,
            Info = 40000,
            Warn = 60000,
            Error = 70000,
            Critical = 90000
        }

        /// <summary>
        /// Messages, Events and StateChanges take the separate bits 1, 2 and 4, and All is 7, their
        /// bitwise union. The enum has no FlagsAttribute, so combinations other than 0 and 7 have
        /// no named member.
        /// </summary>
        public enum SignalRTraceLevels
        {
            None = 0,
            Messages = 1,
            Events = 2,
            StateChanges = 4,
            All = 7
        }

        /// <summary>
        /// Holds one entry per organization. Null or empty holds none, and nothing here stops two
        /// entries from sharing an OrganizationId.
        /// </summary>
        [Title("Organization Application Insights Configurations")]
        public OrganizationAppInsightsConfig[] OrganizationAppInsightsConfigs { get; set; }

        /// <summary>
        /// Pairs one organization id with one threshold from each of the two enums above.
        /// </summary>
        public class OrganizationAppInsightsConfig
        {
            [Title("Organization ID")]
            public int OrganizationId { get; set; }

            /// <summary>
            /// An unset enum property holds the value 0. Log4NetTraceLevels has no member equal to
            /// 0, so a newly constructed entry holds an unnamed value here, while
            /// SignalRTraceThreshold starts at None.
            /// </summary>
            [Title("Threshold of Log4Net Traces")]
            [Description("Sets the trace level threshold for creating telemetry out of traces")]
            public Log4NetTraceLevels Log4NetTraceThreshold { get; set; }

            [Title("Threshold of SignalR Traces")]
            [Description("Sets the trace threshold for creating telemetry out of traces")]
            public SignalRTraceLevels SignalRTraceThreshold { get; set; }
        }

        [Title("Connector Service Executable")]
        [Description("The path to the most current version of the connector service executable. Used by the connector service updater to download this as an update.")]
        public string ConnectorServiceExecutablePath { get; set; }

        [Title("Connector Service Monitor Executable")]
        [Description("The path to the most current version of the connector service executable. Used by the connector service updater to download this as an update.")]
        public string ConnectorServiceMonitorExecutablePath { get; set; }

        /// <summary>
        /// Holds an array of entries, each pairing a system name with a path and an optional URL.
        /// </summary>
        [Title("System-specific Connector apps")]
        public SystemSpecificConnectorServiceExecutableInfo[] SystemSpecificConnectorServiceExecutablePath { get; set; }

        /// <summary>
        /// Each entry describes the executable for one SystemName value, which may be a single name
        /// or a comma-separated group.
        /// </summary>
        public class SystemSpecificConnectorServiceExecutableInfo
        {
            [Title("System Name")]
            [Description("The name of the system that will be used for system-specific Connector apps. For example, for the Selrotix plugin, you will type its System name, which is 'Selrotix'. Velrilin will check the subscriber's services and find all Connector App services that are required for that subscriber. If it finds that the only services required are inside of the Selrotix plugin, the Selrotix only plugin would be returned. If the subscriber has multiple organizations configured in the Connector app, the entire Connector app will be returned. (This list can also be comma-separated to allow for Connector Serivce executables with multiple plugins - for example, 'Selrotix,GenericConnector'.)")]
            public string SystemName { get; set; }

            [Title("Connector Service Executable")]
            [Description("The path to the most current version of the system-specific Connector Service executable.")]
            public string ConnectorServiceExecutablePath { get; set; }

            [Title("Connector Service Executable URL")]
            [Description("The URL to the most current version of the system-specific Connector Service executable. If this setting is empty, the Connector Service executable will be returned from the path above. This setting allows you to specify a fully-qualified URL for the Connector Service that might exist on a different server, for example.")]
            public string ConnectorServiceExecutableUrl { get; set; }
        }

        [Title("Connector Service Installer")]
        [Description("The path to the most current version of the connector service installer files.")]
        public string ConnectorServiceInstallerPath { get; set; }

        [Title("Connector Service Executable URL")]
        [Description("The URL to the most current version of the Connector Service executable. If this setting is empty, the Connector Service executable will be returned from the path above. This setting allows you to specify a fully-qualified URL for the Connector Service that might exist on a different server, for example.")]
        public string ConnectorServiceExecutableUrl { get; set; }

        [Title("Connector Service Monitor Executable URL")]
        [Description("The URL to the most current version of the Connector Service Monitor executable. If this setting is empty, the Connector Service Monitor executable will be returned from the path above. This setting allows you to specify a fully-qualified URL for the Connector Service Monitor that might exist on a different server, for example.")]
        public string ConnectorServiceMonitorExecutableUrl { get; set; }

        [Title("(DEPRECATED, PROBABLY NOT USED) Connector Service Updater Executable")]
        [Description("The path to the most current version of the connector service updater executable. Used by the connector service updater to download this as an update. Probably not used anymore.")]
        public string ConnectorServiceUpdaterExecutablePath { get; set; }

        /// <summary>
        /// Null leaves the limit unset, and the class does not check for zero or negative values.
        /// </summary>
        [Title("Number of scheduled sequences to start at once")]
        [Description("Controls the number of scheduled sequences that can be started at one time. Example: if there are 10 jobs to kick off at once and this setting is set to 5, only 5 will be started. The remaining jobs will start when the schedule checker runs again (typically every minute)")]
        public int? NumberOfScheduledSequencesToStartAtOnce { get; set; }

        /// <summary>
        /// A nested object that may be null when no Cosmos DB values are given.
        /// </summary>
        [Title("Velrilin Cosmos DB Settings")]
        public VelrilinCosmosDbSettings CosmosDbSettings { get; set; }

        /// <summary>
        /// A nested object that may be null, and its fields are filled independently.
        /// </summary>
        [Title("Velrilin Global Concur FTP Settings")]
        [Description("The central location for the FTP settings that are used by our Concur integrations. Can be overridden inside of the Concur system config inside each individual subscriber.")]
        public ConcurFtpSettings GlobalConcurFtpSettings { get; set; }

        /// <summary>
        /// Nullable, so the default runner type can be left unset.
        /// </summary>
        [Title("Default Cloud Service Runner Type")]
        public RunnerType? DefaultRunnerType { get; set; }

        [Title("Default Cloud Service Instance")]
        [Description("The instance where Cloud Service will run services from by default.")]
        public string DefaultCloudServiceInstance { get; set; }

        /// <summary>
        /// Groups the four values needed to reach one Cosmos DB collection.
        /// </summary>
        public class VelrilinCosmosDbSettings
        {
            public string Endpoint { get; set; }

            public string AuthKey { get; set; }

            public string DatabaseId { get; set; }

            public string CollectionId { get; set; }

            /// <summary>
            /// Builds a new connection info object on each call by copying Endpoint, AuthKey,
            /// DatabaseId and CollectionId one to one. Null fields carry across unchanged, and
            /// nothing is validated.
            /// </summary>
            public Velrilin.Core.DocumentStorage.CosmosDbConnectionInfo ToConnectionInfo()
            {
                return new Velrilin.Core.DocumentStorage.CosmosDbConnectionInfo()
                {
                    Endpoint = Endpoint,
                    AuthKey = AuthKey,
                    DatabaseId = DatabaseId,
                    CollectionId = CollectionId
                };
            }
        }

        /// <summary>
        /// Holds the credentials and keys for one FTP endpoint. FtpPassword and PrivateSshKey are
        /// marked SensitiveData, and only PrivateSshKey is marked multiline.
        /// </summary>
        public class ConcurFtpSettings
        {
            [Title("FTP Username")]
            public string FtpUsername { get; set; }

            [Title("FTP Password")]
            [SensitiveData]
            public string FtpPassword { get; set; }


            [Title("FTP Host Name")]
            public string FtpHostName { get; set; }

            /// <summary>
            /// Null means no port is given.
            /// </summary>
            [Title("FTP Port Number (optional)")]
            public int? FtpPortNumber { get; set; }

            /// <summary>
            /// Unlike PrivateSshKey, this property has no multiline Format attribute, which is why
            /// its title describes entering the key on one line.
            /// </summary>
            [Title("Concur Public PGP Key. Since the Portal does not support multiple lines for config options such as this one, you may use a triple backslash /// instead of a carriage return.")]
            public string PublicPgpKey { get; set; }

            [Title("Private key for SSH key authentication")]
            [SensitiveData]
            [Format("multiline")]
            public string PrivateSshKey { get; set; }
        }

        #endregion
    }
}
