/*
 * Configures the shared refresh-cache handling for job-cost contracts. The handler gives
 * RefreshCacheHandlerBase a data reader and the "vista/jc/2/contracts" object cache endpoint, and
 * the input class binds the request JSON, which the generic base takes as its input type.
 */
using PriviNia.Core.SystemInterface;
using Velrilin.Core;
using System.Net.Http;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using System.Data;

#nullable enable
namespace Velrilin.Attachments.Vista.jc.v2.contracts.refresh_cache
{
    public class JcContractsRefreshCacheHandler : RefreshCacheHandlerBase<JcContractsRefreshCacheInput>
    {
        public JcContractsRefreshCacheHandler(ViewpointSystemConfig systemConfig,
                                               ILogger logger,
                                               IOrganizationContext organizationContext,
                                               IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
                                              IAppNetworkExplorerClient appNetworkExplorerClient,
                                              IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // Both fields belong to the base class. The reader is built from the same config,
            // logger, HTTP factory and organization context as the handler, plus the explorer
            // client, which is passed only here.
            _refreshCacheDataReader = new DataReader(systemConfig, logger, httpClientFactory, appNetworkExplorerClient, organizationContext);
            _objectCacheEndpoint = @"vista/jc/2/contracts";
        }
    }

    public class JcContractsRefreshCacheInput : IRefreshCacheInput
    {

        /// <summary>
        /// Determines whether Deleted records should be refreshed
        /// </summary>
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshCacheDelete { get; set; }

        /// <summary>
        /// An alias over EnableRefreshCacheDelete with no storage of its own, so setting either one
        /// changes both.
        /// </summary>
        public bool EnableRefreshDeletedRecords
        {
            get => EnableRefreshCacheDelete;
            set => EnableRefreshCacheDelete = value;
        }

        [JsonProperty("JCCo")]
        public int JCCo { get; set; } = -1; //JCCo can be any integer value, so we cannot default to 0

        /// <summary>
        /// Defaults to an empty string, so an input without "Contract" does not leave it null.
        /// </summary>
        [JsonProperty("Contract")]
        public string Contract { get; set; } = string.Empty;

        //Implementing IRefreshCache input - this method is executed before attempting to process the refresh
        public (bool, string, string) Validate(IDbConnection? connection = null)
        {
            // Accepts every input without checking it; the two empty strings fill the remaining
            // tuple slots.
            return (true, string.Empty, string.Empty);
        }
    }
}
