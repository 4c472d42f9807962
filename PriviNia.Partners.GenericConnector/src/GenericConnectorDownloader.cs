/*
 * Registers a service runner bound to GenericConnectorDownloadConfig that does no work: a run logs
 * one message and returns an already completed task. The host builds it through MEF, supplying the
 * service configuration and job id by their import names.
 */
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.GenericConnector.Models;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using ChangeAndDeletionTooling;
using System.Data.Entity.Migrations;
using PriviNia.Partners.GenericConnector.ConfigModels;

namespace PriviNia.Partners.GenericConnector
{
    [ServiceRunner("GenericConnector Downloader", typeof(GenericConnectorDownloadConfig))]
    public class GenericConnectorDownloader : ServiceRunner<GenericConnectorDownloadConfig>
    {
        /// <summary>
        /// MEF calls this constructor and fills each parameter from the export with the matching
        /// contract name, then both go to the base runner.
        /// </summary>
        [ImportingConstructor]
        public GenericConnectorDownloader([Import("serviceConfiguration")]ServiceConfigurationBase serviceConfiguration, [Import("jobId")]Guid jobId) : base(serviceConfiguration, jobId)
        {
        }

        public IPriviNiaApiCommunicator ApiCommunicator { get; set; }

        /// <summary>
        /// The download config holds no settings, so there is nothing for this runner to fetch:
        /// the job finishes at once.
        /// </summary>
        public override System.Threading.Tasks.Task RunAsync()
        {
            Log.Info("Nothing is configured to download.");
            // A finished task lets callers that await it continue at once.
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
