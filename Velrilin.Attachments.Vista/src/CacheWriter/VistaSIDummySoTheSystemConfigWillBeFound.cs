/*
 * Declares a service runner whose attribute ties ViewpointCacheWriterConfig to
 * ViewpointSystemConfig under a fixed name, while running it only throws.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    [ServiceRunner(ServiceRunnerName,typeof(ViewpointCacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class VistaSIDummySoTheSystemConfigWillBeFound : ServiceRunner<ViewpointCacheWriterConfig, ViewpointSystemConfig>
    {
        private const string ServiceRunnerName = "VistaSI Dummy So The System Config Will Be Found";

        /// <summary>
        /// MEF supplies the three named imports, which pass unchanged to the base ServiceRunner.
        /// </summary>
        [ImportingConstructor]
        public VistaSIDummySoTheSystemConfigWillBeFound(
        [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
        [Import("systemConfiguration")] SystemConfiguration systemConfiguration,
        [Import("jobId")] Guid jobId) : base(serviceConfiguration, systemConfiguration, jobId)
        {
        }

        /// <summary>
        /// Any attempt to run this runner fails with NotSupportedException.
        /// </summary>
        public override Task RunAsync() 
        {
            throw new NotSupportedException();
        }
    }
}
