/*
 * Binds the shared refresh-cache handling to GL transaction requests by supplying a
 * TransactionDataReader and the cache endpoint path.
 */
using System.Net.Http;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.gl.v2.transactions._Model;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.gl.v2.transactions.refresh_cache
{
    public class TransactionRefreshCache : RefreshCacheHandlerBase<TransactionRefreshCacheInput>
    {
        public TransactionRefreshCache(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient)
            : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // The reader gets a null config; the refresh path through GetObjects and
            // GetKeyIdsOfCachedRecordsAsync never reads it.
            _refreshCacheDataReader = new TransactionDataReader(systemConfig, logger, null, httpClientFactory,
                appNetworkExplorerClient, organizationContext);
            // This must match the path the reader passes to GetProjectDataObjectId, so both
            // resolve the same data object.
            _objectCacheEndpoint = "vista/gl/2/transactions";
        }
    }
}
