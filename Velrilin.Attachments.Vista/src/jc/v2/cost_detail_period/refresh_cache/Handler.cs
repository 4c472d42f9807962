/*
 * Sets up the refresh-cache handler for JCCP cost detail period records by giving the base handler
 * its data reader and object cache endpoint.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.shared.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using PriviNia.Core.SystemInterface;
using Velrilin.Core;
using System.Net.Http;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.jc.v2.cost_detail_period.refresh_cache
{
    public class Handler : RefreshCacheHandlerBase<Input> 
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger,IOrganizationContext organizationContext, 
        IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, 
        IHttpClientFactory httpClientFactory) : base(systemConfig,logger,organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // The reader gets its own config with only UploadObject set. GetObjects and
            // GetKeyIdsOfCachedRecordsAsync never read the config.
            _refreshCacheDataReader = new DataReader(systemConfig, logger, new DataReaderConfig()
                {
                    UploadObject = true
                },appNetworkExplorerClient,httpClientFactory,
                organizationContext);
            // This is the same path DataReader passes to GetProjectDataObjectId, so both refer to
            // the same cached data object.
            _objectCacheEndpoint = "vista/jc/2/cost_detail_period";
        }
    }
}
