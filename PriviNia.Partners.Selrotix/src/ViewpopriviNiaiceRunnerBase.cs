using System;
using System.Threading.Tasks;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using GnetLogger;
using GnetLogger.Models;

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// Abstract base for service runners whose configuration is read as TConfig; the constructor
    /// sets up the config and logger, and subclasses supply the work in RunAsync.
    /// </summary>
    public abstract class ViewpopriviNiaiceRunnerBase<TConfig> : IServiceRunner where TConfig : ConfigBase
    {
        public ServiceConfigurationBase ServiceConfiguration { get; }
        public Guid JobId { get; }
        /// <summary>
        /// These IDs are read through ServiceConfiguration on every access rather than stored.
        /// </summary>
        public int OrganizationId => ServiceConfiguration.Organization.Id;
        public int ServiceId => ServiceConfiguration.Service.Id;
        public TConfig Config { get; }
        public Logger Log { get; }

        protected ViewpopriviNiaiceRunnerBase(ServiceConfigurationBase serviceConfiguration, Guid jobId)
        {
            ServiceConfiguration = serviceConfiguration;
            JobId = jobId;
            Config = serviceConfiguration.ConfigurationAs<TConfig>();
            // GetType() gives the concrete subclass type, and the context attaches the job id as a
            // string.
            Log = new Logger(GetType(), new LogContext
            {
                jobid = jobId.ToString()
            });
        }

        /// <summary>
        /// Derived runners implement the job's actual work here.
        /// </summary>
        public abstract Task RunAsync();
    }
}
