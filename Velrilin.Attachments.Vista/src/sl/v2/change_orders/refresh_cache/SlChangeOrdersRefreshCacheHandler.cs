using System.Net.Http;
using System.Threading;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.sl.v2.change_orders.refresh_cache
{
    /// <summary>
    /// Registered action handler whose class name is the action type key for SL change order cache
    /// refreshes. It hands each action to an internal SlChangeOrdersRefreshCache instance.
    /// </summary>
    public class SlChangeOrdersRefreshCacheHandler : ActionHandlerBase
	{
		private readonly SlChangeOrdersRefreshCache _refreshCache;
		public SlChangeOrdersRefreshCacheHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, 
			IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient)
			: base(systemConfig, logger, organizationContext)
		{
			// The inner worker is built once and reused for every action. Only it receives the
			// change detector, HTTP factory and explorer client; the handler's base receives just
			// the configuration, logger and context.
			_refreshCache = new SlChangeOrdersRefreshCache(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient);
		}

		public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			// Forwards the cancellation token and returns the worker's outcome unchanged, so any
			// exception from input parsing or the refresh reaches the caller.
			return await _refreshCache.HandleQueuedActionAsync(actionInstance, cancellationToken);
		}
	}
}
