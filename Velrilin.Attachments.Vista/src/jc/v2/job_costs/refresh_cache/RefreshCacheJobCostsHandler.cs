/*
 * Connects the job costs refresh-cache input to JobCostsDataReader and to the
 * 'vista/jc/2/job_costs' cache endpoint. The shared refresh logic is left to
 * RefreshCacheHandlerBase.
 */
using PriviNia.Core.SystemInterface;
using PriviNia.Core;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using GnetLogger;
using Velrilin.Core;
using System.Linq.Expressions;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.job_costs.refresh_cache
{
    public class RefreshCacheJobCostsHandler : RefreshCacheHandlerBase<JcJobCostsRefreshCacheInput>
    {

        public RefreshCacheJobCostsHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IAppNetworkExplorerClient appNetworkExplorerClient, System.Net.Http.IHttpClientFactory httpClientFactory) :
            base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // The same dependencies are handed to the reader so its cached KeyID lookup can work.
            _refreshCacheDataReader = new JobCostsDataReader(systemConfig, logger, httpClientFactory, appNetworkExplorerClient, organizationContext);
            // Must match the path the reader uses to resolve the data object id.
            _objectCacheEndpoint = "vista/jc/2/job_costs";
        }


    }

    
}
