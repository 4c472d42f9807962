/*
 * Starts the connector in one of two ways: as a Windows service hosted by Topshelf, or, when given
 * RunService and an encoded job, as a child process that runs one job and exits with a status
 * code. Both paths first set up logging and credentials and read the logins from the executable's
 * config file. RegisterServiceRunners fills the two static maps by scanning each assembly in the
 * executable's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;

using GnetLogger;

using PriviNia.Core.ApiClient;
using PriviNia.Core.Commands;
using PriviNia.Core.ConnectorService.Common;
using PriviNia.Core.Plugins.Configuration;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceDatabase;

using Newtonsoft.Json;

using Topshelf;

namespace PriviNia.Core.ConnectorService
{
    public class Program
    {
        public static ILogger Logger = new Logger(typeof(Program));

        public static Version CurrentVersion => Assembly.GetEntryAssembly().GetName().Version;

        /// <summary>Service name of each [ServiceRunner] class -> its type.</summary>
        public static Dictionary<string, Type> ServiceRunnerTypes { get; } = new Dictionary<string, Type>();

        /// <summary>"System/Command" of each [SystemCommand] handler -> its type.</summary>
        public static Dictionary<string, Type> CommandTypes { get; } = new Dictionary<string, Type>();

        static int Main(string[] args)
        {
            GnetLogger.Logger.Init();

            // CredentialManagement has to be initialised before ParseLogins, which appends its
            // embedded credentials to the configured logins.
            CredentialManagement.Init();
            var loginConfigs = ParseLogins();

            // "RunService <base64 json>": the host delegated one job to this process (StartIsolatedService).
            if (args.Length == 2 && args[0] == ExecutionMode.RunService.ToString())
            {
                // This path needs exactly two arguments: the mode name, then base64-encoded JSON
                // of RunServiceParameters. .Result blocks Main until the job ends, and its 0 or 1
                // becomes the process exit code.
                return RunIsolatedServiceAsync(loginConfigs, JsonConvert.DeserializeObject<RunServiceParameters>(args[1].Base64Decode())).Result;
            }

            // Run blocks until the service stops, and its Topshelf exit code enum is cast to the
            // process exit code.
            return (int)HostFactory.Run(x =>
            {
                x.Service<ConnectorServiceHost>(s =>
                {
                    s.ConstructUsing(() => new ConnectorServiceHost(loginConfigs, new ServiceRunner(loginConfigs)));
                    s.WhenStarted(tc => tc.Start());
                    s.WhenStopped(tc => tc.Stop().Wait());
                });

                x.UseLog4Net();

                x.RunAsLocalSystem();

                x.SetDescription("Connector Service for Velrilin");
                x.SetDisplayName(ServiceInfo.ConnectorService.Name);
                x.SetServiceName(ServiceInfo.ConnectorService.Name);

                x.StartAutomaticallyDelayed();
            });
        }

        /// <summary>
        /// The add elements of the config file's priviNia/logins section, plus the embedded
        /// credentials of CredentialManagement.
        /// </summary>
        static LoginConfig[] ParseLogins()
        {
            // The config file name is fixed and is read from beside the entry assembly. A missing
            // element on this path throws NullReferenceException, while a missing attribute only
            // leaves that property null.
            var doc = XDocument.Load(Path.Combine(new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName, "PriviNia.Core.ConnectorService.exe.config"));

            var loginConfigs = doc.Element("configuration").Element("priviNia").Element("logins").Elements("add").Select(e => new LoginConfig
            {
                Name = e.Attribute("name")?.Value,
                OrganizationName = e.Attribute("organizationName")?.Value,
                Username = e.Attribute("userName")?.Value,
                Password = e.Attribute("password")?.Value,
                RootUrl = e.Attribute("rootUrl")?.Value
            }).ToArray();

            return CredentialManagement.AddEmbeddedCredentials(loginConfigs);
        }

        /// <summary>
        /// Runs the one queued job that the parameters name; the exit code is 0 once its status is
        /// signalled, and 1 when it could not be run (the host then signals Failed).
        /// </summary>
        static async Task<int> RunIsolatedServiceAsync(LoginConfig[] loginConfigs, RunServiceParameters parameters)
        {
            try
            {
                // The isolated branch of Main calls nothing that registers runners, so the runner
                // and command maps are filled here.
                RegisterServiceRunners();

                var api = new PriviNiaApiCommunicator(new HttpClient(), parameters.Credentials, Logger);
                var jobLog = await api.GetQueuedJobByJobId(parameters.JobId);
                var sysConfig = await api.GetSystemConfigurationAsync(parameters.OrganizationName, jobLog.ServiceConfiguration.Service.SystemId);

                await new ServiceRunner(loginConfigs, isInIsolation: true).RunServiceForOrganization(jobLog.ServiceConfiguration, jobLog, api, sysConfig, isInIsolation: true);
                // 0 means the runner returned, and 1 means that something before or during the run
                // threw. The error is logged and also written to standard error.
                return 0;
            }
            catch (Exception e)
            {
                Logger.Error($"The isolated run of job {parameters.JobId} failed.", e);
                Console.Error.WriteLine(e);
                return 1;
            }
        }

        /// <summary>
        /// Finds the service runners and system command handlers in the assemblies that ship
        /// beside the service (the partner libraries and the service itself).
        /// </summary>
        public static void RegisterServiceRunners()
        {
            var directory = new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName;
            // Both .dll and .exe files are scanned, so handlers compiled into the service
            // executable are found too.
            var files = Directory.GetFiles(directory, "*.dll").Concat(Directory.GetFiles(directory, "*.exe"));

            foreach (var file in files)
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // When some types fail to load, the ones that did load are still scanned. The
                    // array holds null for each failure, and those nulls are filtered out.
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch (Exception)
                {
                    // Not a .NET assembly.
                    continue;
                }

                foreach (var type in types)
                {
                    try
                    {
                        var serviceRunner = type.GetCustomAttribute<ServiceRunnerAttribute>();
                        if (serviceRunner != null)
                        {
                            // The indexer overwrites, so when two types claim one service name the
                            // last one scanned wins, and Directory.GetFiles does not guarantee any
                            // file order.
                            ServiceRunnerTypes[serviceRunner.ServiceName] = type;
                        }

                        var command = type.GetCustomAttribute<SystemCommandAttribute>();
                        // A command counts only when its assembly also carries the system
                        // attribute. The key joins both names, so a command named Refresh in a
                        // system named Demo is stored as Demo/Refresh.
                        var system = command == null ? null : type.Assembly.GetCustomAttribute<VelrilinSystemAttribute>();
                        if (command != null && system != null)
                        {
                            CommandTypes[$"{system.Name}/{command.Name}"] = type;
                        }
                    }
                    catch (Exception e)
                    {
                        // A type whose attributes cannot be read is logged and skipped without
                        // stopping the scan.
                        Logger.Warn($"The attributes of {type.FullName} in {file} could not be read.", e);
                    }
                }
            }

            Logger.Info($"Registered {ServiceRunnerTypes.Count} service runners and {CommandTypes.Count} system commands.");
        }
    }
}
