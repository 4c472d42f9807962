/*
 * Exposes the shared uploader as a runnable service with its own display name and config type. It
 * adds no behaviour and passes the job context, cancellation token, logger, connection factory and
 * API client straight to the base.
 */
using System.Threading;
using Connector.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Partners.GenericConnector.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Partners.GenericConnector
{
	[ServiceRunner("GenericConnector Uploader - Cloud Service", typeof(GenericConnectorUploadConfig))]
	// ReSharper disable once UnusedMember.Global
	public class GenericConnectorUploaderCloud : GenericConnectorUploaderBase
	{
		public GenericConnectorUploaderCloud(
			IServiceJobContext jobContext,
			CancellationToken cancellationToken,
			GnetLogger.ILogger logger,
			IDataConnectionFactory dataConnectionFactory,
			IPriviNiaApiCommunicator apiCommunicator)
			: base(jobContext, cancellationToken, logger, dataConnectionFactory, apiCommunicator)
		{
		}
	}
}
