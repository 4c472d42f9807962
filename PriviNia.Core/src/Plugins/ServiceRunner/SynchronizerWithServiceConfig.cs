using System;
using System.Threading;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;

namespace PriviNia.Core.Plugins.ServiceRunner
{
    /// <summary>
    /// A synchronizer that also reads its system's configuration, the way
    /// ServiceRunner&lt;TServiceConfig, TSystemConfig&gt; does for other runners.
    /// </summary>
    public abstract class SynchronizerWithServiceConfig<TConfig, TSystemConfig> : Synchronizer<TConfig>
        where TConfig : ConfigBase
        where TSystemConfig : SystemConfigBase
    {
        /// <summary>
        /// Null when the job has no system configuration.
        /// </summary>
        public TSystemConfig SystemConfig { get; }

        [Obsolete("Use the IServiceJobContext constructor instead")]
        protected SynchronizerWithServiceConfig(ServiceConfigurationBase serviceConfiguration, SystemConfiguration systemConfiguration, Guid jobId) : base(serviceConfiguration, jobId)
        {
            SystemConfig = systemConfiguration?.ConfigurationAs<TSystemConfig>();
        }

        protected SynchronizerWithServiceConfig(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            SystemConfig = jobContext.JobSystemConfigurationProvider?.ConfigurationAs<TSystemConfig>();
        }
    }
}
