/*
 * Abstract base for one run of a connector service, typed by its configuration model. The
 * constructors fill identity, configuration, logging and cancellation from an IServiceJobContext,
 * or from the obsolete ServiceConfigurationBase path. Subclasses implement RunAsync. RunScript and
 * EvaluateScriptAsync run Roslyn C# scripts against the assemblies of a fixed set of types.
 * RunServiceAsync queues another service job in the account database. It returns a task that a
 * ten-second polling timer completes from that job's status.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConformedDbModels;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using SqlGenerator;
using JobStatus = PriviNia.Core.ApiSystemModels.JobStatus;

namespace PriviNia.Core.Plugins.ServiceRunner
{
    /// <summary>
    /// Represents a connector's service, for example ExportData or CarrierFeed
    /// </summary>
    public abstract class ServiceRunner<TConfig> : IServiceRunner where TConfig : ConfigBase
    {
        /// <summary>
        /// Used to track the request to be passed along to all logging statements
        /// </summary>
        public Guid JobId { get; }

        /// <summary>
        /// Read from OrganizationContext on each access, so it follows whatever that context
        /// returns.
        /// </summary>
        public int OrganizationId => OrganizationContext.GetOrganizationId();

        public int ServiceId => ServiceContext.GetServiceId();

        public TConfig Config { get; }

        public ILogger Log { get; }

        public IOrganizationContext OrganizationContext { get; }

        /// <summary>
        /// Service configurations for this service.
        /// </summary>
        public IServiceContext ServiceContext { get; }

        /// <summary>
        /// Represents a way of getting System Configurations
        /// </summary>
        public IConfigurable SystemConfigurationProvider { get; }
        
        /// <summary>
        /// Represents the configuration for this service for this Job. Note: It does not follow
        /// scheduling/service configuration updates
        /// </summary>
        public IConfigurable ServiceRunConfigurationProvider { get; }

        /// <summary>
        /// Set only by the IServiceJobContext constructors. It stays null when the runner is built
        /// through the obsolete ones, and RunServiceAsync reads it.
        /// </summary>
        public IServiceJobContext JobContext { get; }

        /// <summary>
        /// CancellationToken.None on the obsolete path, so only job-context runners can be
        /// cancelled.
        /// </summary>
        public CancellationToken CancellationToken { get; }

        [Obsolete("Use the IServiceJobContext constructor instead")]
        protected ServiceRunner(ServiceConfigurationBase serviceConfiguration, Guid jobId) : this(
            serviceConfiguration, null, jobId)
        {
        }

        /// <summary>
        /// One serviceConfiguration object serves as both organization and service context.
        /// SystemConfigurationProvider is never set on this path.
        /// </summary>
        [Obsolete("Use the IServiceJobContext constructor instead")]
        protected ServiceRunner(ServiceConfigurationBase serviceConfiguration,
            ServiceRunnerJobLog serviceRunnerJobLog, Guid jobId)
        {
            if (serviceConfiguration == null)
            {
                throw new ArgumentNullException(nameof(serviceConfiguration));
            }

            // May be null when reached through the two-argument obsolete constructor.
            ServiceRunConfigurationProvider = serviceRunnerJobLog;
            OrganizationContext = serviceConfiguration;
            ServiceContext = serviceConfiguration;
            JobId = jobId;
            Config = serviceConfiguration.ConfigurationAs<TConfig>();
            Log = new Logger(GetType(), new LogContext() { jobid = jobId.ToString() });
            CancellationToken = CancellationToken.None;
        }

        /// <summary>
        /// Chains with a null logger, then replaces Log with one tagged with this job's id.
        /// </summary>
        protected ServiceRunner(IServiceJobContext jobContext, CancellationToken cancellationToken) : this(jobContext, cancellationToken, null)
        {
            this.Log = new Logger(GetType(), new LogContext() { jobid = jobContext?.JobId.ToString() });
        }

        /// <summary>
        /// Log is taken as given, so callers of this overload supply the logger themselves.
        /// </summary>
        protected ServiceRunner(IServiceJobContext jobContext, CancellationToken cancellationToken, ILogger logger)
        {
            if (jobContext == null)
            {
                throw new ArgumentNullException(nameof(jobContext));
            }

            JobContext = jobContext;
            CancellationToken = cancellationToken;
            ServiceRunConfigurationProvider = jobContext.JobRunConfigurationProvider;
            SystemConfigurationProvider = jobContext.JobSystemConfigurationProvider;
            OrganizationContext = jobContext.OrganizationContext;
            ServiceContext = jobContext.ServiceContext;
            JobId = jobContext.JobId;
            // Config comes from the job's main configuration provider, not from the per-run
            // provider assigned above.
            Config = jobContext.ConfigurationProvider.ConfigurationAs<TConfig>();
            Log = logger;
        }

        public abstract Task RunAsync();

        protected Task RunScript(string script, object globals)
        {
            // The runner's own assembly is included so scripts can use the subclass's types.
            // Members of globals are visible to the script as top-level names.
            var scriptRunReferences = GetAssembliesFromTypes(GetType(), typeof(ILogger), typeof(Enumerable), typeof(object), typeof(IList<>), typeof(ConformedBase), typeof(DbSet<>), typeof(ITable));
            var scriptOptions = ScriptOptions.Default.AddReferences(scriptRunReferences);
            
            // CSharpScript.RunAsync yields the script state, which is returned here only as a
            // plain Task.
            return CSharpScript.RunAsync(script, scriptOptions, globals);
        }


        protected Task<T> EvaluateScriptAsync<T>(string script, object globals)
        {
            var scriptRunReferences = GetAssembliesFromTypes(GetType(), typeof(ILogger), typeof(Enumerable), typeof(object), typeof(IList<>), typeof(ConformedBase), typeof(DbSet<>), typeof(ITable));
            var scriptOptions = ScriptOptions.Default.AddReferences(scriptRunReferences);

            return CSharpScript.EvaluateAsync<T>(script, scriptOptions, globals);
        }

        /// <summary>
        /// Virtual so a subclass can change which assemblies scripts can reference. Distinct makes
        /// types that share an assembly, such as object and IList&lt;&gt;, add it only once.
        /// </summary>
        protected virtual Assembly[] GetAssembliesFromTypes(params Type[] types)
        {
            return types.Select(t => t.Assembly).Distinct().ToArray();
        }

        /// <summary>
        /// The outer task ends when the job row is saved. The inner task ends when polling sees the
        /// job finish, fail or expire, so callers await both.
        /// </summary>
        protected async Task<Task> RunServiceAsync(AccountDbContext accountDbContext, int serviceConfigurationId)
        {
            var lifetimeScope = this.JobContext.GetLifetimeScope();
            var factory = lifetimeScope.Resolve<IAccountDbContextFactory>();
            // A fresh id, separate from this runner's JobId, which the poller uses to find the
            // queued row.
            var jobId = Guid.NewGuid();
            // The new job joins the current sequence only when the run configuration is a
            // ServiceRunnerJobLog. Otherwise the sequence id is null.
            var serviceConfigurationJob = this.ServiceRunConfigurationProvider as ServiceRunnerJobLog;
            accountDbContext.ServiceRunnerJobLogs.Add(new ServiceRunnerJobLog()
            {
                ServiceConfigurationId = serviceConfigurationId,
                JobStatus = Core.ApiSystemModels.JobStatus.Queued,
                ExpirationDateUtc = DateTime.UtcNow.AddMinutes(5), //The queue processor will pick this up asap, but we should still timeout if this job does not complete quickly.
                JobId = jobId,
                ServiceSequenceJobLogId = serviceConfigurationJob?.ServiceSequenceJobLogId,
            });
            // Saved before polling starts so the first poll can find the row.
            await accountDbContext.SaveChangesAsync(this.CancellationToken);

            // Completed only from the timer callback. TrySet calls are used because later polls
            // may run after the task is already complete.
            var tcs = new TaskCompletionSource<object>();
            // The first poll runs after 10 seconds and then repeats every 10 seconds on the thread
            // pool, whatever the outcome of earlier polls.
            var timer = new Timer(state =>
            {
                try
                {
                    //This assignment would ordinarily be enough to ensure database disposal, but the callback is not an awaited call
                    // so it seems we need to explicitly dispose it
                    using (var scope = lifetimeScope.BeginLifetimeScope())
                    {
                        // A new context from the factory on each poll lets status written
                        // elsewhere be seen. Single throws if the row is missing, and the catch
                        // then faults the task.
                        var job = factory.CreateNew().ServiceRunnerJobLogs.Single(s => s.JobId == jobId);
                        // Only a job still waiting to start can expire. Once it is running, no
                        // timeout applies here.
                        if (job.JobStatus == JobStatus.Queued || job.JobStatus == Core.ApiSystemModels.JobStatus.Starting)
                        {
                            //The timeout value was exceeded
                            if (job.ExpirationDateUtc < DateTime.UtcNow)
                            {
                                // The expiry is five minutes after queueing. A job queued at
                                // 10:00:00 UTC that is still queued at a poll after 10:05:00
                                // faults the task.
                                tcs.TrySetException(
                                    new TimeoutException(
                                        $"The service is still queued and the job has now expired, which likely means their connector app is offline OR cloud service failed to start the job."));
                            }

                            //The job has not begun yet, but the job is not expired so we continue waiting
                            return;
                        }

                        if (job.JobStatus == JobStatus.Failed || job.JobStatus == JobStatus.TimedOut || job.JobStatus == Core.ApiSystemModels.JobStatus.Skipped || job.JobStatus == Core.ApiSystemModels.JobStatus.Cancelled)
                        {
                            // The message reads the service and organization names through
                            // navigation properties. A failure there ends in the catch and faults
                            // the task as well.
                            tcs.TrySetException(new Exception($"The service you attempted to run (job ID {job.JobId}, service {job.ServiceConfiguration.Service.ServiceName}, subscriber {job.ServiceConfiguration.Organization.OrganizationName})" +
                                                                      $" did not finish. It ended with status {job.JobStatus}."));
                            return;
                        }

                        // Finished is checked after the failure statuses, and it completes the
                        // inner task successfully.
                        if (job.JobStatus == JobStatus.Finished)
                        {
                            //The function has completed
                            tcs.TrySetResult(true);
                            return;
                        }

                        // An end date with any status not handled above is treated as a failure
                        // rather than waited on.
                        if (job.EndDateUtc != null)
                        {
                            tcs.TrySetException(
                                new Exception(
                                    $"The service (Job ID {jobId}) has an EndDate but its status is not finished or failed. For safety this will be counted as a failure"));
                            return;
                        }

                        //The job must be in progress at the moment or in some other status, keep waiting for something to change
                    }
                }
                catch (Exception e)
                {
                    // Any error during a poll faults the task. Later polls can no longer change
                    // the outcome.
                    tcs.TrySetException(e);
                }
            }, new object(), 10000, 10000);
            
            // Stops polling once the task completes in any way. Without this the timer would keep
            // querying the database.
            tcs.Task.ContinueWith(t => { timer.Dispose(); });

            return tcs.Task;
        }
    }
}
