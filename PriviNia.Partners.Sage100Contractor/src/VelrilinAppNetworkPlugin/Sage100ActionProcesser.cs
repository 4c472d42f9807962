/*
 * Registers an upload service runner named "Sage100CRE Action Processor" with
 * Sage100ActionProcesserConfig as its settings type; when run, it writes one info log entry.
 */
using System;

using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Processors.Configurations;
using PriviNia.Processors.ServiceRunners.Upload;

namespace PriviNia.Partners.Sage100Contractor.VelrilinAppNetworkPlugin
{
    [ServiceRunner("Sage100CRE Action Processor", typeof(Sage100ActionProcesserConfig))]
    public class Sage100ActionProcesser : ConnectorUploadServiceRunner<Sage100ActionProcesserConfig>
    {
        public const string ServiceName = "Sage100CRE Action Processor";

        /// <summary>
        /// MEF builds the runner, importing the configuration and job id under the contract names
        /// "serviceConfiguration" and "jobId".
        /// </summary>
        [System.ComponentModel.Composition.ImportingConstructor]
        public Sage100ActionProcesser(
            [System.ComponentModel.Composition.Import("serviceConfiguration")]
            ServiceConfigurationBase serviceConfiguration,
            [System.ComponentModel.Composition.Import("jobId")] Guid jobId)
        : base(serviceConfiguration, jobId, null, "Sage100ContractorActionProcessor") {}

        public override async System.Threading.Tasks.Task RunAsync()
        {
            Log.Info("Sage100CRE Action Processor: RunAsync called.");
        }
    }
}
