/*
 * Configures the shared refresh-cache handler for GL transactions by giving it a
 * TransactionDataReader and the vista/gl/2/transactions cache endpoint.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.gl.v2.transactions._Model;


namespace Velrilin.Attachments.Vista.gl.v2.transactions.refresh_cache
{
    public class TransactionRefreshCache : RefreshCacheHandlerBase<gl.v2.transactions._Model.TransactionRefreshCacheInput>
    {
        public TransactionRefreshCache(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, System.Net.Http.IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient) : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // The reader gets a null config, so its service-level month and account filters are
            // skipped. The refresh input supplies the filters instead.
            _refreshCacheDataReader = new TransactionDataReader(systemConfig, logger, null, httpClientFactory, appNetworkExplorerClient, organizationContext);
            _objectCacheEndpoint = "vista/gl/2/transactions";
        }
    }
}
