/*
 * Wires up the change order refresh-cache action. JcChangeOrdersRefreshCache specialises the
 * generic refresh handler for JcChangeOrdersRefreshCacheInput, with its own data reader and the
 * endpoint 'vista/jc/2/change_orders'. JcChangeOrdersRefreshCacheHandler exposes it as a queued
 * action handler. The handler builds one refresh instance in its constructor and forwards every
 * queued action to it, so the work is done by the inherited HandleQueuedActionAsync.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Core;
using System.Net.Http;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor;
using System.Threading;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ActionProcessorUtil;
using Dapper;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.jc.v2.change_orders._Model;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.refresh_cache
{
    public class JcChangeOrdersRefreshCache : RefreshCacheHandlerBase<JcChangeOrdersRefreshCacheInput>
    {
        public JcChangeOrdersRefreshCache(ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // The reader receives the same configuration, logger, HTTP client factory, network
            // explorer client and organization context as the handler, with null as its third
            // argument.
            _refreshCacheDataReader = new DataReader(systemConfig, logger, null, httpClientFactory, appNetworkExplorerClient, organizationContext);

            // Object cache endpoint the base refresh logic uses for change orders.
            _objectCacheEndpoint = "vista/jc/2/change_orders";
        }
    }

    public class JcChangeOrdersRefreshCacheHandler : ActionHandlerBase
    {
        private readonly JcChangeOrdersRefreshCache _jcChangeOrdersRefreshCache;

        public JcChangeOrdersRefreshCacheHandler(ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext)

        {
            _jcChangeOrdersRefreshCache = new JcChangeOrdersRefreshCache(systemConfig,
                                                        logger,
                                                        organizationContext,
                                                        dataObjectChangeDetectorProvider,
                                                        appNetworkExplorerClient,
                                                        httpClientFactory);
        }

        /// <summary>
        /// Passes the action and cancellation token straight through; the wrapper adds no state or
        /// checks.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
            => await _jcChangeOrdersRefreshCache.HandleQueuedActionAsync(actionInstance, cancellationToken);
    }
}
