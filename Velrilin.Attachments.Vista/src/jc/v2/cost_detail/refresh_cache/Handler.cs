/*
 * Wires the cost detail refresh-cache handler. The base handler receives the shared services. The
 * constructor supplies a cost detail DataReader and the cache endpoint path the base class uses.
 */
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.shared.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.jc.v2.cost_detail.refresh_cache
{
    public class Handler : RefreshCacheHandlerBase<Input>
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IAppNetworkExplorerClient appNetworkExplorerClient, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory) : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // The reader gets the explorer client, HTTP factory and organization context, which
            // its cached KeyID lookup needs.
            _refreshCacheDataReader = new DataReader(systemConfig, logger, new DataReaderConfig { UploadObject = true }, appNetworkExplorerClient, httpClientFactory, organizationContext);
            // Matches the path DataReader passes to GetProjectDataObjectId.
            _objectCacheEndpoint = "vista/jc/2/cost_detail";
        }
    }
}
