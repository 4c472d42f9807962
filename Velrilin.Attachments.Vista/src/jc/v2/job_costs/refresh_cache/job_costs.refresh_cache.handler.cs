/*
 * Plugs the job cost reader into the shared refresh-cache handler base for
 * JcJobCostsRefreshCacheInput, passing the same dependencies through and setting the cache
 * endpoint path.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.jc.v2.job_costs;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.jc.v2.job_costs.refresh_cache
{
    public class RefreshCacheJobCostsHandler : RefreshCacheHandlerBase<JcJobCostsRefreshCacheInput>
    {
        public RefreshCacheJobCostsHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, System.Net.Http.IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            _refreshCacheDataReader = new JobCostsDataReader(systemConfig, logger, httpClientFactory, appNetworkExplorerClient, organizationContext);
            // This is the same path string that JobCostsDataReader passes to
            // GetProjectDataObjectId when it looks up cached key IDs.
            _objectCacheEndpoint = "vista/jc/2/job_costs";
        }
    }
}
