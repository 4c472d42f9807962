/*
 * Registers a cloud service runner under a display name, with SeltaZaUploadConfig as its
 * configuration type, and hands its MEF-imported configuration, API communicator and job id
 * unchanged to SeltaZaUploaderBase, adding no behaviour of its own.
 */
using System;
using System.ComponentModel.Composition;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.SeltaZa.ConfigModels;

namespace PriviNia.Partners.SeltaZa
{
    /// <summary>
	/// Provides the service for importing data into a Spectrum Database
	/// </summary>
    [ServiceRunner("SeltaZa Uploader - Cloud Service", typeof(SeltaZaUploadConfig))]
    public class SeltaZaUploaderCloud : SeltaZaUploaderBase
    {
        /// <summary>
        /// MEF resolves each argument by its contract name, so these names must match the exports
        /// the host supplies.
        /// </summary>
        [ImportingConstructor]
        public SeltaZaUploaderCloud([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator, [Import("jobId")] Guid jobId)
            : base(serviceConfiguration, apiCommunicator, jobId)
        {}
    }
}
