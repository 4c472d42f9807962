/*
 * Exposes the pending change order cache refresh as a queued action by building one refresh object
 * from the same dependencies and passing every action to it.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.refresh_cache
{
	public class PendChangeOrderRefreshCacheHandler : ActionHandlerBase
	{
		/// <summary>
		/// Created once in the constructor, so every action handled by this instance shares the
		/// same refresh object and its data reader.
		/// </summary>
		private readonly PendChangeOrderRefreshCache _refreshCache;

		public PendChangeOrderRefreshCacheHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient) : base(systemConfig, logger, organizationContext)
		{
			_refreshCache = new PendChangeOrderRefreshCache(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient);
		}

		public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
			ActionInstance actionInstance,
			CancellationToken cancellationToken)
		{
			// Input parsing, mode selection and outcomes all come from the refresh object; this
			// method has no try/catch, so anything thrown there reaches the caller.
			return await _refreshCache.HandleQueuedActionAsync(actionInstance, cancellationToken);
		}
	}
}
