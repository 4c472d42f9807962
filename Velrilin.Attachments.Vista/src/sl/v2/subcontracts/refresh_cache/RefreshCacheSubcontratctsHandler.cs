/*
 * Handles queued actions by forwarding each one to a single RefreshCacheSubcontracts instance,
 * which the constructor builds from the same dependencies it receives.
 */
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.sl.v2.subcontracts.refresh_cache
{
    public class RefreshCacheSubcontratctsHandler: ActionHandlerBase
    {
        private readonly RefreshCacheSubcontracts _refreshCacheSubcontratcts;

        public RefreshCacheSubcontratctsHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext)
        {
            // One instance is created per handler, so the same reader and HTTP factory serve every
            // action this handler processes.
            _refreshCacheSubcontratcts = new RefreshCacheSubcontracts(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, appNetworkExplorerClient, httpClientFactory);
        }
        /// <summary>
        /// Returns the inner task without awaiting it, so results, exceptions and cancellation come
        /// straight from RefreshCacheSubcontracts.
        /// </summary>
        public override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            return _refreshCacheSubcontratcts.HandleQueuedActionAsync(actionInstance, cancellationToken);
        }
    }
}
