/*
 * Ties the generic refresh-cache handler to the subcontracts endpoint. The constructor fills the
 * base class's reader and endpoint fields with a subcontract DataReader and the
 * vista/sl/2/subcontracts path. The reader receives a null object config along with the HTTP
 * factory, explorer client and organization context that its key-ID lookup requires.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.sl.v2.subcontracts.refresh_cache
{
    public class RefreshCacheSubcontracts: RefreshCacheHandlerBase<RefreshCacheSubcontractsInput> {

        public RefreshCacheSubcontracts(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory): base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {

            _refreshCacheDataReader = new sl.v2.subcontracts.DataReader(systemConfig, logger, null, httpClientFactory, appNetworkExplorerClient, organizationContext);
            // Matches the path DataReader uses when it resolves cached key IDs.
            _objectCacheEndpoint = "vista/sl/2/subcontracts";
        }
    }
}
