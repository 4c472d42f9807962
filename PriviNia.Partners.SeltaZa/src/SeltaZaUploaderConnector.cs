using System;
using System.ComponentModel.Composition;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.SeltaZa.ConfigModels;

namespace PriviNia.Partners.SeltaZa
{
	/// <summary>
	/// Registers this runner under the given display name with SeltaZaUploadConfig as its
	/// configuration type.
	/// </summary>
	[ServiceRunner("SeltaZa Uploader - Connector Service", typeof(SeltaZaUploadConfig))]
	public class SeltaZaUploaderConnector : SeltaZaUploaderBase
	{
		/// <summary>
		/// MEF builds the runner, supplying the three named exports to the base.
		/// </summary>
		[ImportingConstructor]
		public SeltaZaUploaderConnector(
			[Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
		    [Import("apiCommunicator")] Core.ApiClient.IPriviNiaApiCommunicator apiCommunicator,
			[Import("jobId")] Guid jobId)
			: base(serviceConfiguration, apiCommunicator, jobId)
		{

		}
	}
}
