using GnetLogger;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Sage300.ConfigModels;
using System;

namespace Velrilin.Attachments.Sage300
{
    /// <summary>
    /// This is actually the Sage300SystemConfiguration extended config type registration class for ServiceRunner.
    /// The only purpose it serves is to load the extended system config (input) since the code it needs to change is in our main
    /// services system.. This registration needs to exist.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(Sage300CacheWriterConfig), typeof(Sage300SystemConfig))]
    public class Sage300SIDummySoTheSystemConfigWillBeFound : ServiceRunner<Sage300CacheWriterConfig, Sage300SystemConfig>
    {
        /// <summary>
        /// ServiceRunner attribute takes this name; it identifies the registration in
        /// ServiceRunner.
        /// </summary>
        private const string ServiceRunnerName = "Sage300SI Dummy So The System Config Will Be Found";

        /// <summary>
        /// The import names must match the contract names that ServiceRunner exports, or the
        /// constructor cannot be composed and the extended system config is never loaded.
        /// </summary>
        [System.ComponentModel.Composition.ImportingConstructor]
        public Sage300SIDummySoTheSystemConfigWillBeFound(
            [System.ComponentModel.Composition.Import("serviceConfiguration")]
            ServiceConfigurationBase serviceConfiguration
            , [System.ComponentModel.Composition.Import("systemConfiguration")]
            SystemConfiguration systemConfiguration
            , [System.ComponentModel.Composition.Import("jobId")]
            Guid jobId
            )
            : base(serviceConfiguration, systemConfiguration, jobId)
        {
        }

        /// <summary>
        /// The registration has no job of its own: running it fails.
        /// </summary>
        public override System.Threading.Tasks.Task RunAsync()
        {
            throw new NotSupportedException();
        }
    }
}
