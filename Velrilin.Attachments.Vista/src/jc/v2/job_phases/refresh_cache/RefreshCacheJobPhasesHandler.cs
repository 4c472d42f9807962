/*
 * Defines the input for refreshing cached job phases, plus a queued-action handler that passes
 * each action straight to a RefreshCacheJobPhases instance built from its own dependencies. The
 * refresh logic itself is inherited from RefreshCacheHandlerBase, typed on this input class.
 * RefreshCacheJobPhases only sets the data reader and the vista/jc/2/job_phases cache endpoint.
 */
using System;
using System.Data;
using System.Dynamic;
using PriviNia.Core;
using GnetLogger;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases.refresh_cache
{
    public class RefreshCacheJobPhasesInput : IRefreshCacheInput
    {
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshCacheDelete { get; set; }

        /// <summary>
        /// Alias that reads and writes EnableRefreshCacheDelete, so setting either property changes
        /// the same flag.
        /// </summary>
        public bool EnableRefreshDeletedRecords {
            get { return EnableRefreshCacheDelete; }
            set { EnableRefreshCacheDelete = value; }
        }

        /// <summary>
        /// JCCo defaults to -1 and Job to an empty string when the input omits them.
        /// </summary>
        [JsonProperty("JCCo")]
        public int JCCo { get; set; } = -1;

        [JsonProperty("Job")]
        public string Job { get; set; } = string.Empty;

        /// <summary>
        /// Accepts every input. The connection is ignored and the result is always ok with an empty
        /// code and message, so the -1 and empty defaults are not rejected here.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            return (ok: true, errorCode: string.Empty, errorMessage: string.Empty);
        }
    }

    public class RefreshCacheJobPhasesHandler : ActionHandlerBase
    {
        private readonly RefreshCacheJobPhases _refreshCacheJobPhases;

        public RefreshCacheJobPhasesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext)
        {
            _refreshCacheJobPhases = new RefreshCacheJobPhases(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, appNetworkExplorerClient, httpClientFactory);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            return await _refreshCacheJobPhases.HandleQueuedActionAsync(actionInstance, cancellationToken);
        }
    }

    public class RefreshCacheJobPhases : RefreshCacheHandlerBase<RefreshCacheJobPhasesInput>
    {
        public RefreshCacheJobPhases(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IAppNetworkExplorerClient appNetworkExplorerClient, IHttpClientFactory httpClientFactory)
            : base(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory)
        {
            // Both fields are declared in the base class and are assigned here rather than passed
            // to the base constructor.
            _refreshCacheDataReader = new DataReader(systemConfig, logger, null, httpClientFactory, appNetworkExplorerClient, organizationContext);
            _objectCacheEndpoint = "vista/jc/2/job_phases";
        }
    }
}
