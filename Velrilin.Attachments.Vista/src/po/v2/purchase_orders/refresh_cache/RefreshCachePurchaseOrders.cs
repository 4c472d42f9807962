/*
 * Wires purchase-order cache refresh into queued action handling. RefreshCachePurchaseOrders gives
 * the base refresh handler a PurchaseOrdersDataReader and the purchase_orders cache endpoint.
 * RefreshCachePurchaseOrdersHandler owns one instance of it and forwards each queued action to it.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using PriviNia.Core;
using System.Net.Http;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Core.InterfaceSystem;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.po.v2.purchase_orders.refresh_cache
{
    internal class RefreshCachePurchaseOrders : RefreshCacheHandlerBase<RefreshCachePurchaseOrdersInput>
    {
        public RefreshCachePurchaseOrders(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory) : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // The reader gets no reader config, and GetObjects and GetKeyIdsOfCachedRecordsAsync
            // do not read one. The explorer client, organization context and HTTP client factory
            // those methods use are passed on.
            _refreshCacheDataReader = new PurchaseOrdersDataReader(systemConfig, logger, null, httpClientFactory, appNetworkExplorerClient, organizationContext);
            // This is the same endpoint string the reader uses when it looks up cached KeyIDs.
            _objectCacheEndpoint = "vista/po/2/purchase_orders";
        }
    }

    public class RefreshCachePurchaseOrdersHandler : ActionHandlerBase
    {
        private readonly RefreshCachePurchaseOrders _refreshCachePurchaseOrders;

        public RefreshCachePurchaseOrdersHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory) : base(systemConfig, logger, organizationContext)
        {
            _refreshCachePurchaseOrders = new RefreshCachePurchaseOrders(systemConfig, logger,  organizationContext, dataObjectChangeDetectorProvider, appNetworkExplorerClient, httpClientFactory);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // All processing, including handling of the cancellation token, is delegated to the
            // wrapped refresh handler.
            return await _refreshCachePurchaseOrders.HandleQueuedActionAsync(actionInstance, cancellationToken);
        }
    }
}
