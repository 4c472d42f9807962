/*
 * Exposes the original-estimate cache refresh as a queued action handler. The constructor builds
 * one RefreshCacheOriginalEstimates from the same dependencies it receives. Each queued action,
 * together with its cancellation token, is forwarded to that instance, and the outcome is returned
 * unchanged.
 */
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using GnetLogger;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.jc.v2.original_estimates.refresh_cache
{
    public class RefreshCacheOriginalEstimatesHandler : ActionHandlerBase
    {
        /// <summary>
        /// Created once in the constructor and reused for every action this handler processes.
        /// </summary>
        private readonly RefreshCacheOriginalEstimates _refreshCacheOriginalEstimates;

        public RefreshCacheOriginalEstimatesHandler(ViewpointSystemConfig systemConfig, ILogger logger, 
            IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext)
        {
            _refreshCacheOriginalEstimates = new RefreshCacheOriginalEstimates(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, appNetworkExplorerClient, httpClientFactory);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, System.Threading.CancellationToken cancellationToken)
        {
            // Awaited here so the inner handler's outcome and any exception pass straight to the
            // caller.
            return await _refreshCacheOriginalEstimates.HandleQueuedActionAsync(actionInstance, cancellationToken);
        }
    }
}
