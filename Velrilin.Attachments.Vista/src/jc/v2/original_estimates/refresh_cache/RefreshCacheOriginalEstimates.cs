/*
 * Configures the shared refresh-cache handler for original estimates and types its input as
 * RefreshCacheOriginalEstimatesInput. The constructor does only one thing beyond calling the base:
 * it assigns two base fields, the data reader that supplies the records and the object cache
 * endpoint. Everything else a refresh does comes from RefreshCacheHandlerBase.
 */
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using GnetLogger;
using System.Net.Http;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.jc.v2.original_estimates.refresh_cache
{
    public class RefreshCacheOriginalEstimates : RefreshCacheHandlerBase<RefreshCacheOriginalEstimatesInput>
    {
        public RefreshCacheOriginalEstimates(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, 
            IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // appNetworkExplorerClient is not passed to the base constructor; it reaches the
            // refresh only through this reader.
            _refreshCacheDataReader = new DataReader(systemConfig, logger, null, httpClientFactory, appNetworkExplorerClient, organizationContext);
            _objectCacheEndpoint = "vista/jc/2/original_estimates";
        }
    }
}
