/*
 * Hooks payment histories into the shared refresh-cache pipeline by giving the base handler a
 * DataReader and the cache endpoint it reads from and writes to.
 */
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.ap.v2.payment_histories.refresh_cache
{
    public class Handler : RefreshCacheHandlerBase<Input>
    {
        public Handler(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger,
            IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, 
            IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient)
                : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // The reader gets the same organization context and HTTP client factory as the base
            // handler.
            _refreshCacheDataReader = new DataReader(systemConfig, logger, appNetworkExplorerClient, httpClientFactory, organizationContext);
            // Must match the path used in DataReader.GetKeyIdsOfCachedRecordsAsync.
            _objectCacheEndpoint = "vista/ap/2/payment_histories";
        }
    }
}
