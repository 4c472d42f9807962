using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.GenericConnector.Models;
using PriviNia.Partners.GenericConnector.Tooling;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using ChangeAndDeletionTooling;
using System.Data.Entity.Migrations;
using PriviNia.Partners.GenericConnector.ClassCreationModels;
using PriviNia.Partners.GenericConnector.ConfigModels;
using PriviNia.Partners.GenericConnector.Job;
using Velrilin.Core.Serialization;
using PriviNia.Core.ApiClientConfig;
using Velrilin.Core.DirectorySystem;

namespace PriviNia.Partners.GenericConnector
{
    /// <summary>
    /// The display name and config type registered here identify this runner; the config type must
    /// match the generic argument of the base class.
    /// </summary>
    [ServiceRunner("GenericConnector Downloader", typeof(GenericConnectorDownloadConfig))]
    public class GenericConnectorDownloader : ServiceRunner<GenericConnectorDownloadConfig>
    {
        /// <summary>
        /// MEF builds this runner and supplies the exported "serviceConfiguration" and "jobId"
        /// values; both contract names must match what the host exports, or composition fails.
        /// </summary>
        [ImportingConstructor]
        public GenericConnectorDownloader([Import("serviceConfiguration")]ServiceConfigurationBase serviceConfiguration, [Import("jobId")]Guid jobId) : base(serviceConfiguration, jobId)
        {
        }

        /// <summary>
        /// Nothing in this class sets this property, so it stays null unless the host assigns it.
        /// </summary>
        public IPriviNiaApiCommunicator ApiCommunicator { get; set; }
    }
}
