/*
 * Polls the PriviNia API once a minute for each configured organization's queued jobs. Each job
 * runs either inside this process or in a child copy of the connector executable, and job status
 * changes are reported back through the API. RunAsync drives RunQueuedJobs, which hands each new
 * job to ServiceRunnerRequestReceived. That method drops jobs with no configuration or past their
 * expiry, then uses an appSettings flag to choose between StartIsolatedService and
 * RunServiceForOrganization. Jobs in flight are tracked in the inherited InternalTasks map under a
 * shared lock, so a job ID that is still running is not started again, and the IPC server is told
 * whether work remains. ExecuteCommandAsync is a separate path: it builds an Autofac container for
 * a registered command handler, validates the request, then executes it.
 */
using Autofac;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Commands;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConnectorService.Common;
using PriviNia.Core.ConnectorService.Common.CommandContext;
using PriviNia.Core.ConnectorService.Common.HttpServer.Models;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.Configuration;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceDatabase;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Topshelf;

namespace PriviNia.Core.ConnectorService
{
    public partial class ServiceRunner : Service
    {
        /// <summary>
        /// Key of the appSettings entry whose boolean value decides whether jobs run in a child
        /// process.
        /// </summary>
        private const string IsolatedServiceRunsKey = "IsolatedServiceRuns";
        /// <summary>
        /// Key of the appSettings entry holding the child-process timeout in minutes. The value is
        /// parsed as a double, so a fraction such as 1.5 is accepted.
        /// </summary>
        private const string IsolatedServiceProcessTimeoutKey = "IsolatedServiceProcessTimoutInMinutes";
        private readonly LoginConfig[] _loginConfigs;
        /// <summary>
        /// Guards the duplicate check and the registration in RunQueuedJobs, so that testing for a
        /// job ID and adding its task happen as one step.
        /// </summary>
        private readonly object ServiceRunnerLockObject = new object();
        private ILogger _logger;
        private IpcServer _ipcServer;

        public ServiceRunner(LoginConfig[] loginConfigs, bool isInIsolation = false)
        {
            // Only a non-isolated runner creates the IPC server; RunAsync reads its updating flag
            // and sets its running flag.
            if (!isInIsolation)
            {
                _ipcServer = new IpcServer();
            }

            _loginConfigs = loginConfigs;
            _logger = GetLogger(GetType());
        }

        private static Type GetStartupWithMicrosoftDIType(Type[] types)
        {
            // Returns the one type implementing IPartnerLibraryStartupWithMicrosoftDI, or null
            // when none does; SingleOrDefault throws if several types do.
            return types.SingleOrDefault(t => typeof(IPartnerLibraryStartupWithMicrosoftDI).IsAssignableFrom(t));
        }

        protected override async Task RunAsync()
        {
            while (!CancellationToken.IsCancellationRequested)
            {
                // The delay starts before the work and is awaited at the end, so each pass lasts
                // at least 60 seconds even when there are no jobs.
                Task delayTask = Task.Delay(60000);

                try
                {
                    // While an update is in progress the whole pass is skipped, but the loop still
                    // waits out the delay before polling again.
                    if (_ipcServer.IsUpdating())
                    {
                        _logger.Info("Update in process skipping this iteration of service runs");
                    }
                    else
                    {
                        _ipcServer.SetIsRunningServices(true);

                        // Whichever task finishes first ends this wait. Jobs that outlast the
                        // minute keep running in the background and stay in InternalTasks, and
                        // later passes skip their job IDs.
                        await Task.WhenAny(RunQueuedJobs(), delayTask);

                        // The running flag stays true while any tracked job has not yet removed
                        // itself from InternalTasks.
                        _ipcServer.SetIsRunningServices(InternalTasks != null && InternalTasks.Any());
                    }
                }
                catch (Exception)
                {
                    // Any failure in the pass clears the running flag, and the exception is
                    // swallowed so that polling continues.
                    _ipcServer.SetIsRunningServices(false);
                    //do nothing
                }

                await delayTask;
            }
        }

        private async Task RunQueuedJobs()
        {
            // Holds only the tasks started in this pass; tasks still running from earlier passes
            // are not awaited here.
            List<Task> runningTasks = new List<Task>();

            foreach (var loginConfig in _loginConfigs)
            {
                string orgName = loginConfig.OrganizationName;

                try
                {
                    // A new HTTP client and communicator are created per organization on each
                    // pass. The same communicator is handed to every job of that organization for
                    // fetching configuration and signalling status.
                    var api = new PriviNiaApiCommunicator(new HttpClient(), loginConfig, _logger);
                    _logger.Trace($"Downloading queued jobs for organization {orgName}");
                    var jobs = await api.GetQueuedJobsForOrganizationAsync(orgName);
                    foreach (var job in jobs)
                    {
                        var jobId = job.JobId;
                        lock (ServiceRunnerLockObject)
                        {
                            // Skips a job whose ID matches a task still tracked, for example a job
                            // the API lists again while its earlier run is still in progress.
                            if (InternalTasks != null && InternalTasks.Any(t => t.Value != null && t.Value.JobId == jobId))
                                continue;

                            RunningServiceInfo info = new RunningServiceInfo(job.ServiceConfiguration?.Service.ServiceName, jobId);
                            // The async method runs synchronously up to its first await, so a
                            // failure before that point shows up here as an already-faulted task.
                            Task task = ServiceRunnerRequestReceived(job, api);
                            // Rethrowing sends control to the organization's catch below, which
                            // logs the error; jobs for that organization not yet reached in this
                            // list are not started.
                            if (task.Exception != null)
                                throw task.Exception;

                            runningTasks.Add(task);
                            // When the job ends, its entry is removed so that the job ID can be
                            // run again and RunAsync's running flag can drop.
                            task.ContinueWith(t => InternalTasks.TryRemove(task, out info));
                            InternalTasks.TryAdd(task, info);
                        }
                    }

                    _logger.Trace($"Finished downloading queued jobs for organization {orgName}");
                }
                catch (Exception ex)
                {
                    // Errors are caught per organization, so one failing login config does not
                    // stop the others from being polled.
                    _logger.Error($"An error occurred when trying to get services to run for organization {orgName}",
                        ex);
                }
            }

            // Waits for every job started in this pass; RunAsync stops waiting after the delay if
            // this takes longer.
            await Task.WhenAll(runningTasks);
        }

        private async Task ServiceRunnerRequestReceived(ServiceRunnerJobLog jobLog, PriviNiaApiCommunicator api)
        {
            // Tags every log message of this job with its ID.
            LogContext context = new LogContext { jobid = jobLog.JobId.ToString() };

            ServiceConfigurationBase serviceConfiguration = jobLog.ServiceConfiguration;
            if (serviceConfiguration == null)
            {
                // A job without a configuration is dropped without sending any status to the API.
                _logger.Error("Service configuration is null - job will not run", null, context);
                return;
            }

            string orgName = serviceConfiguration.Organization.OrganizationName;
            string serviceName = serviceConfiguration.Service.ServiceName;

            // The system configuration is fetched before the expiry check, and only the in-process
            // path uses it.
            SystemConfiguration sysConfig = await api.GetSystemConfigurationAsync(orgName, jobLog.ServiceConfiguration.Service.SystemId);

            _logger.InfoFormat(context, "Request for service {0} for {1} received.", serviceName, orgName);

            // Expired jobs are reported as TimedOut and are not run. Both sides of the comparison
            // are in UTC.
            if (jobLog.ExpirationDateUtc <= DateTime.UtcNow)
            {
                _logger.InfoFormat(context, "Request for service {0} for {1} received (job ID {2}), but request has expired (expiration date in UTC: {3}.)", serviceName, orgName, jobLog.JobId, jobLog.ExpirationDateUtc);

                await api.SignalJobStatusChangedAsync(jobLog.JobId, JobStatus.TimedOut);

                return;
            }

            // The flag is read from the config file again for every job.
            if (ShouldIsolatedServiceRuns(_logger, api.ApiConfig))
            {
                _logger.Info($"Delegating service {jobLog.JobId} to run in isolation");

                // The child process receives the API credentials, job ID, organization and
                // timeout. StartIsolatedService serializes them into its command line.
                RunServiceParameters parameters = new RunServiceParameters
                {
                    Credentials = new PriviNia.Core.ApiClient.Config_Models.ApiCredentialsConfig()
                    {
                        Username = api.ApiConfig.Username,
                        Password = api.ApiConfig.Password,
                        RootUrl = api.ApiConfig.RootUrl
                    },
                    JobId = jobLog.JobId,
                    OrganizationName = orgName,
                    TimeoutInMinutes = GetIsolatedProcessTimeoutInMinutes(_logger, api.ApiConfig)
                };

                // This task completes when the child exits, fails to start, or the timeout
                // elapses.
                await StartIsolatedService(parameters, api);
            }
            else
            {
                await RunServiceForOrganization(serviceConfiguration, jobLog, api, sysConfig);
            }
        }

        /// <summary>
        /// Started is signalled only after the container resolves the runner. A final status is
        /// sent at the end, except when the plugin lookup fails; that case signals Failed itself
        /// and returns.
        /// </summary>
        public async Task RunServiceForOrganization(ServiceConfigurationBase config, ServiceRunnerJobLog jobLog, PriviNiaApiCommunicator api, SystemConfiguration sysConfig = null, bool isInIsolation = false)
        {
            string serviceName = config.Service.ServiceName;
            string organizationName = config.Organization.OrganizationName;
            Guid jobId = jobLog.JobId;

            LogContext context = new LogContext { jobid = jobId.ToString() };
            ILogger logger = new GnetLogger.Logger(GetType(), context);

            // Stays Failed unless the run finishes or is cancelled, so every exception path below
            // ends up reporting Failed.
            var jobStatus = JobStatus.Failed;

            if (isInIsolation)
            {
                logger.Info($"Running service ({jobLog.JobId}) for organization ({organizationName}) in isolation");
            }

            try
            {
                // The plugin is looked up by the exact service name from the job's configuration.
                if (!Program.ServiceRunnerTypes.ContainsKey(serviceName))
                {
                    logger.WarnFormat(context,
                        "A request to run service {0} for organization {1} was made (job ID {2}), but the plugin loader did not load an IServiceRunner object matching that name.",
                        serviceName, organizationName, jobId);

                    await api.SignalJobStatusChangedAsync(jobId, JobStatus.Failed);

                    return;
                }

                // If building the container or resolving the runner fails, the outer catch handles
                // it before Started is signalled, so the API sees only the final Failed.
                var container = await GetContainerAsync(jobId, Program.ServiceRunnerTypes[serviceName], config, sysConfig, jobLog, api, logger);
                var requestedService = container.Resolve<IServiceRunner>();

                await api.SignalJobStatusChangedAsync(jobId, JobStatus.Started);

                try
                {
                    logger.InfoFormat(context, "Service runner {0} starting for organization {1}.", serviceName, organizationName);

                    await requestedService.RunAsync();

                    logger.InfoFormat(context, "Service runner {0} finished for organization {1}.", serviceName, organizationName);

                    jobStatus = JobStatus.Finished;
                }
                catch (OperationCanceledException cancelEx)
                {
                    logger.Info($"Service {serviceName} cancelled for organization {organizationName}", cancelEx, context);
                    jobStatus = JobStatus.Cancelled;
                }
                catch (Exception ex)
                {
                    logger.Error($"Error running service {serviceName} for organization {organizationName}", ex, context);
                }

                // A plugin may change the process working directory. The directory is compared
                // with the entry assembly's folder, ignoring case, and restored if it differs, so
                // later work in this process starts from the same folder.
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    if (
                        !string.Equals(Path.GetDirectoryName(entryAssembly.Location),
                            Directory.GetCurrentDirectory(), StringComparison.OrdinalIgnoreCase))
                    {
                        logger.Info("Working directory (" + Directory.GetCurrentDirectory() +
                                    ") was changed after running the service: " + serviceName);
                        logger.Info("Setting working directory back to: " +
                                    Path.GetDirectoryName(entryAssembly.Location));
                        Directory.SetCurrentDirectory(Path.GetDirectoryName(entryAssembly.Location));
                    }
                }
                else
                {
                    logger.Warn("Connector App assembly not found");
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Error running service {serviceName} for organization {organizationName}", ex,
                    context);
            }

            // Sends the final status. This call is outside the try, so an exception here
            // propagates to the caller.
            await api.SignalJobStatusChangedAsync(jobId, jobStatus);
        }

        private static ILogger GetLogger(Type typ)
        {
            return new Logger(typ);
        }

        public async Task<SystemCommandResult> ExecuteCommandAsync(SystemCommandRequest request, LoginConfig loginConfig)
        {
            string orgName = loginConfig.OrganizationName;
            LogContext context = new LogContext { jobid = request.RequestId.ToString() };
            // Handler key: for example, SystemName "Crm" and CommandName "Sync" give "Crm/Sync",
            // which is looked up in Program.CommandTypes.
            string fullCommandName = $"{request.SystemName}/{request.CommandName}";

            _logger.Info($"Request to execute command {fullCommandName} received.", null, context);

            if (!Program.CommandTypes.ContainsKey(fullCommandName))
            {
                _logger.Error(
                    $"A request to run command '{fullCommandName}' failed: command handler not registered with the Connector App.");

                return new SystemCommandResult(SystemCommandRequestResultType.HandlerNotFound);
            }

            var api = new PriviNiaApiCommunicator(new HttpClient(), loginConfig, _logger);
            SystemConfiguration system = null;
            try
            {
                // A failed fetch is only logged; the null check below then substitutes a blank
                // configuration.
                system = await api.GetSystemConfigurationAsync(orgName, request.SystemId);
            }
            catch (Exception ex)
            {
                _logger.Error(
                                    $"No system configuration found for subscriber '{orgName}', system '{request.SystemName}': Request for command {fullCommandName} will continue with a blank system configuration.",
                                    ex
                                );
            }

            if (system == null)
            {
                _logger.Error(
                    $"An error occurred while getting a system configuration for subscriber '{orgName}', system '{request.SystemName}': Request for command {fullCommandName} will continue with a blank system configuration.", null, context);
                // The blank configuration carries only the organization name, so the organization
                // context built from it still has a name.
                system = new SystemConfiguration
                {
                    Organization = new Organization
                    {
                        OrganizationName = loginConfig.OrganizationName
                    }
                };
            }

            // Starts as the before-execution error and switches once validation passes, so the
            // catch can report which phase failed.
            var fatalResultErrorType = SystemCommandRequestResultType.FatalErrorBeforeCommandExecution;

            try
            {
                Type commandType = Program.CommandTypes[fullCommandName];

                var container = GetContainerForSystemCommand(commandType, request,
                    new ServiceRunnerOrganizationContext(system.Organization),
                    commandType.Assembly.GetCustomAttribute<VelrilinSystemAttribute>(),
                    system, api, new Logger(commandType, context));

                // The handler is held as dynamic, so ValidateAsync and ExecuteAsync are bound at
                // run time. A handler lacking a matching method fails inside this try and gets a
                // fatal result.
                dynamic requestedService = container.Resolve(commandType);
                IEnumerable<ErrorDescription> validationErrors = await requestedService.ValidateAsync(CancellationToken.None);

                // A null or empty validation result counts as passed.
                if (validationErrors != null && validationErrors.Any())
                {
                    return new SystemCommandResult(SystemCommandRequestResultType.ValidationFailed,
                        errors: validationErrors.ToArray());
                }

                fatalResultErrorType = SystemCommandRequestResultType.FatalErrorDuringCommandExecution;

                // The handler's own result is returned unchanged.
                return await requestedService.ExecuteAsync(CancellationToken.None);
            }
            catch (Exception ex)
            {
                string placeholderMessage = "The handler or something related to it experienced a critical failure.";
                _logger.Error(placeholderMessage, ex, context);
                // The anonymous payload carries the full exception text back to the caller
                // alongside the fixed message.
                return new SystemCommandResult(fatalResultErrorType,
                    new
                    {
                        PlaceholderMessage = placeholderMessage, ExceptionData = ex.ToString()
                    });
            }
        }

        /// <summary>
        /// Builds a fresh container for each command request. The instances registered here become
        /// the constructor arguments available to the handler.
        /// </summary>
        private static IContainer GetContainerForSystemCommand(Type commandType, SystemCommandRequest request,
            IOrganizationContext organizationContext, VelrilinSystemAttribute velrilinSystemAttribute, SystemConfiguration systemConfig, PriviNiaApiCommunicator apiComm, ILogger logger)
        {
            var builder = new ContainerBuilder();

            // The command type is registered as itself so that ExecuteCommandAsync can resolve it
            // by type.
            builder.RegisterType(commandType).AsSelf();

            builder.RegisterInstance(logger).As<ILogger>().AsSelf().AsImplementedInterfaces();
            // Handlers always receive CancellationToken.None, so nothing on this path can cancel
            // them.
            builder.Register(s => CancellationToken.None).As<CancellationToken>().AsSelf().SingleInstance();

            builder.RegisterInstance(systemConfig).As<SystemConfiguration>();

            builder.RegisterInstance(apiComm).AsSelf()
                .AsImplementedInterfaces();

            // The open generic registration lets the container close SystemCommandContext<,> over
            // whatever type arguments a handler's constructor asks for.
            builder.RegisterGeneric(typeof(SystemCommandContext<,>)).AsImplementedInterfaces().AsSelf();

            builder.RegisterInstance(organizationContext).AsImplementedInterfaces().AsSelf();

            // The attribute is read without a null check, so the command's assembly must carry
            // VelrilinSystemAttribute. The typed configuration is registered only when the
            // conversion yields a non-null object.
            if (velrilinSystemAttribute.ConfigType != null)
            {
                var typedSystemConfigInstance = systemConfig.ConfigurationAs(velrilinSystemAttribute.ConfigType);
                if (typedSystemConfigInstance != null)
                {
                    builder.RegisterInstance(typedSystemConfigInstance).AsImplementedInterfaces().AsSelf();
                }
            }

            // The request data type is the first generic argument of the command's base class. A
            // handler deriving from Base<MyData, X> gets CommandData converted to MyData; a
            // non-generic base class gives an empty array and this index throws.
            var contextType = commandType.BaseType.GetGenericArguments()[0];

            builder.RegisterInstance(request.CommandData.ToObject(contextType)).AsImplementedInterfaces().AsSelf();

            return builder.Build();
        }

        private bool ShouldIsolatedServiceRuns(ILogger logger, IApiCredentials credentials)
        {
            try
            {
                // Loads the connector's exe.config from disk beside the entry assembly on every
                // call, so an edited value applies to the next job.
                XDocument doc = XDocument.Load(Path.Combine(new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName, "PriviNia.Core.ConnectorService.exe.config"));

                // SingleOrDefault throws if the key appears twice; the catch below then logs the
                // error and returns false.
                var settingValue = doc.Element("configuration")
                                  ?.Element("appSettings")
                                  ?.Elements()
                                  .SingleOrDefault(
                                      e => e.Attribute("key") != null && e.Attribute("key").Value.Equals(IsolatedServiceRunsKey))
                                  ?.Attribute("value")
                                  ?.Value;
                // Only a value that parses as true enables isolation; a missing key, or a value
                // such as "yes", gives false.
                return bool.TryParse(settingValue, out var shouldIsolatedServiceRuns) && shouldIsolatedServiceRuns;
            }
            catch (Exception ex)
            {
                logger.Error($"[ConnectorService] [{credentials.Username}] Exception while trying to check if should isolated services", ex);
                return false;
            }
        }

        private double GetIsolatedProcessTimeoutInMinutes(ILogger logger, IApiCredentials credentials)
        {
            try
            {
                XDocument doc = XDocument.Load(Path.Combine(new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName, "PriviNia.Core.ConnectorService.exe.config"));

                var settingValue = doc.Element("configuration")
                                  ?.Element("appSettings")
                                  ?.Elements()
                                  .SingleOrDefault(
                                      e => e.Attribute("key") != null && e.Attribute("key").Value.Equals(IsolatedServiceProcessTimeoutKey))
                                  ?.Attribute("value")
                                  ?.Value;
                // A value of "30" gives 30 minutes; a missing or unparsable value gives the
                // default. Parsing uses the current culture.
                return double.TryParse(settingValue, out var minutes) ? minutes : RunServiceParameters.DefaultMinuteTimeout;
            }
            catch (Exception ex)
            {
                logger.Error($"[ConnectorService] [{credentials.Username}] Exception while trying to get isolated service timeout config.", ex);
                return RunServiceParameters.DefaultMinuteTimeout;
            }
        }

        private Task StartIsolatedService(RunServiceParameters parameters, IPriviNiaApiCommunicator api)
        {
            var tcs = new TaskCompletionSource<bool>();
            // The child process is this same connector executable.
            var filepath = Path.Combine(new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName, "PriviNia.Core.ConnectorService.exe");
            // The arguments are the mode name followed by base64 of the JSON parameters, which
            // keeps the whole payload as a single argument with no whitespace.
            var arguments = ExecutionMode.RunService.ToString() + " " + Common.Extensions.Base64Encode(Newtonsoft.Json.JsonConvert.SerializeObject(parameters));

            // Redirecting the output streams requires UseShellExecute to be false.
            ProcessStartInfo processStartInfo = new ProcessStartInfo
            {
                Arguments = arguments,
                FileName = filepath,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };

            // Filled from the ErrorDataReceived handler and read in the Exited handler.
            var errorOut = new List<string>();

            // EnableRaisingEvents is required for the Exited event to fire.
            var process = new System.Diagnostics.Process
            {
                StartInfo = processStartInfo,
                EnableRaisingEvents = true
            };

            #region Event Handlers
            process.Exited += async (sender, args) =>
            {
                // Completes the task as soon as the child exits, whatever the exit code; the
                // status signal below may run after callers have already resumed.
                tcs.TrySetResult(true);

                // A non-zero exit code is reported as Failed. On a zero exit, no status is sent
                // from here.
                if (sender is System.Diagnostics.Process exitedProcess && exitedProcess.ExitCode != 0)
                {
                    try
                    {
                        await api.SignalJobStatusChangedAsync(parameters.JobId, JobStatus.Failed);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error($"Failed to signal status for isolated service run {parameters.JobId}", ex);
                    }
                }

                if (errorOut.Any())
                {
                    LogContext loggingContext = new LogContext { jobid = parameters.JobId.ToString() };
                    ILogger logger = new GnetLogger.Logger(GetType(), loggingContext);

                    // All collected stderr lines are logged as one entry under the job's log
                    // context.
                    logger.Error(string.Join("\n", errorOut));
                }
                _logger.Info($"Delegated isolated service run {parameters.JobId} finished");
            };

            process.ErrorDataReceived += (sender, args) =>
            {
                // Blank and whitespace-only lines are dropped.
                if (!string.IsNullOrWhiteSpace(args.Data))
                {
                    errorOut.Add(args.Data);
                }
            };
            #endregion

            try
            {
                process.Start();
                // Both streams are read asynchronously once the process has started; only stderr
                // has a handler.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }
            catch (Exception ex)
            {
                _logger.Error($"Unhandled exception while delegating service to run in isolation", ex);
                // A start failure faults the returned task, so the awaiting caller sees the
                // exception.
                tcs.TrySetException(ex);
            }

            // After TimeoutInMinutes (for example, 1.5 gives 90 seconds), kills the child if it is
            // still running and faults the task. TrySetException has no effect if Exited already
            // completed the task.
            Task.Delay(TimeSpan.FromMinutes(parameters.TimeoutInMinutes)).ContinueWith(s =>
            {
                _logger.Error($"Process timeout! Attempting to kill Job: {parameters.JobId}. PID: {process.Id}");
                if (!process.HasExited)
                {
                    process.Kill();
                }
                return tcs.TrySetException(new TimeoutException($"Job: {parameters.JobId} was killed."));
            });

            // The returned task covers all three outcomes: exit, start failure and timeout.
            return tcs.Task;
        }
    }

}
