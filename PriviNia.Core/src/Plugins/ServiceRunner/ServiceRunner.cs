/*
 * Two generic layers over ServiceRunner<TConfig> add a typed system configuration and then a typed
 * per-run configuration. Each constructor forwards to the matching base constructor, then
 * deserializes its extra model with ConfigurationAs. A missing provider leaves that model null
 * instead of throwing. All models are read once at construction and do not follow later
 * configuration changes.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using System;
using System.Threading;
using GnetLogger;

namespace PriviNia.Core.Plugins.ServiceRunner
{
    /// <summary>
    /// Represents a connector's service, for example ExportData or CarrierFeed
    /// </summary>
    public abstract class ServiceRunner<TServiceConfig, TSystemConfig> : ServiceRunner<TServiceConfig> where TServiceConfig : ConfigBase where TSystemConfig : SystemConfigBase
    {
        public TSystemConfig SystemConfig { get; }
        /// <summary>
        /// Declares a separate property with the same name as the base one. Through the
        /// IServiceJobContext constructors both hold the same provider. Through the obsolete
        /// constructor both stay null.
        /// </summary>
        public IConfigurable SystemConfigurationProvider { get; }

        [Obsolete("Use the IServiceJobContext constructor instead")]
        protected ServiceRunner(ServiceConfigurationBase serviceConfiguration, SystemConfiguration systemConfiguration, Guid jobId) : base(serviceConfiguration, null, jobId)
        {
            // A null systemConfiguration gives a null SystemConfig.
            SystemConfig = systemConfiguration?.ConfigurationAs<TSystemConfig>();
        }

        /// <summary>
        /// Both the typed model and the provider come from the job's system configuration provider.
        /// </summary>
        protected ServiceRunner(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            SystemConfig = jobContext.JobSystemConfigurationProvider?.ConfigurationAs<TSystemConfig>();
            SystemConfigurationProvider = jobContext.JobSystemConfigurationProvider;
        }

        protected ServiceRunner(IServiceJobContext jobContext, CancellationToken cancellationToken, ILogger logger) : base(jobContext, cancellationToken, logger)
        {
            SystemConfig = jobContext.JobSystemConfigurationProvider?.ConfigurationAs<TSystemConfig>();
            SystemConfigurationProvider = jobContext.JobSystemConfigurationProvider;
        }
    }

    /// <summary>
    /// Represents a connector's service, for example ExportData or CarrierFeed
    /// </summary>
    public abstract class ServiceRunner<TServiceConfig, TSystemConfig, TServiceRunConfig> : ServiceRunner<TServiceConfig, TSystemConfig> where TServiceConfig : ConfigBase where TSystemConfig : SystemConfigBase where TServiceRunConfig : class
    {
        public TServiceRunConfig ServiceRunConfig { get; }

        [Obsolete("Use the IServiceJobContext constructor instead")]
        protected ServiceRunner(ServiceConfigurationBase serviceConfiguration, SystemConfiguration systemConfiguration, ServiceRunnerJobLog serviceRunnerJobLog, Guid jobId) : base(serviceConfiguration, systemConfiguration, jobId)
        {
            // The job log feeds only ServiceRunConfig. The base ServiceRunConfigurationProvider
            // stays null on this path, because the two-config constructor passes null for it.
            ServiceRunConfig = serviceRunnerJobLog?.ConfigurationAs<TServiceRunConfig>();
        }

        protected ServiceRunner(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // A job context without a run configuration provider leaves ServiceRunConfig null.
            ServiceRunConfig = jobContext.JobRunConfigurationProvider?.ConfigurationAs<TServiceRunConfig>();
        }

        protected ServiceRunner(IServiceJobContext jobContext, CancellationToken cancellationToken, ILogger logger) : base(jobContext, cancellationToken, logger)
        {
            ServiceRunConfig = jobContext.JobRunConfigurationProvider?.ConfigurationAs<TServiceRunConfig>();
        }
    }
}
