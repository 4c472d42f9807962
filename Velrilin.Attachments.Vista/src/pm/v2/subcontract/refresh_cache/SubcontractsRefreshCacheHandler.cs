/*
 * Exposes the subcontract cache refresh as a queued action handler. The constructor builds a
 * single SubcontractsRefreshCache from the same dependencies. Every queued action is forwarded to
 * it with its cancellation token, so the refresh logic itself lives in that class and its base.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.pm.v2.subcontract.refresh_cache
{
    public class SubcontractsRefreshCacheHandler : ActionHandlerBase
    {
        readonly SubcontractsRefreshCache _refreshCache;

        public SubcontractsRefreshCacheHandler(ViewpointSystemConfig systemConfig,
            ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient) 
            : base(systemConfig, logger, organizationContext)
        {
            _refreshCache = new SubcontractsRefreshCache(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient);
        }

        /// <summary>
        /// Returns whatever outcome the refresh-cache base produces, adding no handling of its own.
        /// </summary>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            return await _refreshCache.HandleQueuedActionAsync(actionInstance, cancellationToken);
        }
    }
}
