/*
 * Connects the subcontract reader to the shared refresh-cache base and turns the action's JSON
 * into a typed input. The constructor sets the reader and the cache endpoint that the base works
 * with. GetInput picks the input type from the __mode value inside the __filter object.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using System.Data.SqlClient;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.pm.v2.subcontract.refresh_cache
{
    class SubcontractsRefreshCache : RefreshCacheHandlerBase<IRefreshCacheInput>
    {
        /// <summary>
        /// Builds the reader with the full constructor, so it can also query the AppNetwork
        /// explorer for cached KeyIDs.
        /// </summary>
        public SubcontractsRefreshCache(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient) : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // init the SubContractsDataReader data reader
            _refreshCacheDataReader = new SubContractsDataReader(systemConfig, logger, config: null, appNetworkExplorerClient, httpClientFactory, organizationContext);

            // define the URL where to find the data that will be stored in the cache
            _objectCacheEndpoint = $"vista/pm/2/subcontracts";
        }

        protected override IRefreshCacheInput GetInput(string jsonInput)
        {

            var JsonInput = JObject.Parse(jsonInput);
            // A missing __filter becomes an empty object, whose __mode is null, so it falls to the
            // default case and throws.
            var jsonFilter = JsonInput.Value<JObject>("__filter") ?? new JObject();

            // Mode matching is case-sensitive. For example,
            // {"__filter":{"__mode":"byJob","JCCo":1,"Job":"100"}} yields a by-job input with JCCo
            // 1 and Job "100", while "ByJob" throws.
            switch (jsonFilter.Value<string>("__mode"))
            {
                case "bySL":
                    {
                        return jsonFilter.ToObject<SubcontractsRefreshCacheInputBySL>();
                    }
                case "byJob":
                    {
                        return jsonFilter.ToObject<SubcontractsRefreshCacheInputByJob>();
                    }
                default:
                    throw new BusinessException("Invalid input: property '__mode' not valid against any expected value.");
            }
        }
    }
}
