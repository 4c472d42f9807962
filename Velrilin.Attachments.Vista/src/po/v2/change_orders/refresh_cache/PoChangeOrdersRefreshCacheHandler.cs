/*
 * Runs the refresh-cache action for PO change orders. The handler builds a
 * PoChangeOrdersRefreshCache and forwards every queued action to it. That cache object wires a
 * change order DataReader and the "vista/po/2/change_orders" endpoint into the shared refresh
 * base. It also turns the action's JSON into a typed filter. The base's handling then reads rows
 * through the reader using that filter.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.po.v2.change_orders.refresh_cache
{
    public class PoChangeOrdersRefreshCacheHandler : ActionHandlerBase
    {
        private readonly PoChangeOrdersRefreshCache _poChangeOrdersRefreshCache;

        public PoChangeOrdersRefreshCacheHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IHttpClientFactory httpClientFactory) : base(systemConfig, logger, organizationContext)
        {
            // The config sets only UploadObject. OrderDateFilter stays null, so queries made
            // through this handler get no date cutoff.
            _poChangeOrdersRefreshCache = new PoChangeOrdersRefreshCache(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, appNetworkExplorerClient, new DataReaderConfig()
            {UploadObject = true}, httpClientFactory);
        }
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            return await _poChangeOrdersRefreshCache.HandleQueuedActionAsync(actionInstance, cancellationToken);
        }
    }

    /// <summary>
    /// Supplies the pieces the generic refresh base needs: the data reader, the cache endpoint and
    /// the input parsing.
    /// </summary>
    public class PoChangeOrdersRefreshCache : RefreshCacheHandlerBase<IRefreshCacheInput>
    {
        public PoChangeOrdersRefreshCache(
            ViewpointSystemConfig systemConfig, 
            ILogger logger, 
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            DataReaderConfig config,
            IHttpClientFactory httpClientFactory) : base(
                systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            _refreshCacheDataReader = new DataReader(systemConfig, logger, config, appNetworkExplorerClient, httpClientFactory, organizationContext);
            _objectCacheEndpoint = "vista/po/2/change_orders";
        }


        /// <summary>
        /// Reads the "__filter" object from the action JSON. A missing filter becomes an empty
        /// object, whose null mode falls to the exception. Only mode "byPO" is accepted. Its fields
        /// map onto the by-PO model, with POCo left at -1 when absent.
        /// </summary>
        protected override IRefreshCacheInput GetInput(string jsonInput)
        {
            var __filterNode = JObject.Parse(jsonInput).Value<JObject>("__filter") ?? new JObject();
            if (__filterNode.Value<string>("__mode") == "byPO")
            {
                return __filterNode.ToObject<__Model.PoChangeOrdersRefreshCacheInputByPO>();
            }
            else
            {
                throw new BusinessException("GetInput: Invalid input");
            }
        }
    }
}
