/*
 * Exposes the GL transaction cache refresh as a queued action. It delegates to a
 * TransactionRefreshCache built once in the constructor and reshapes only that object's successful
 * outcome.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.gl.v2.transactions.refresh_cache
{
    public class TransactionRefreshCacheHandler : ActionHandlerBase
    {
        private readonly TransactionRefreshCache _transactionRefreshCache;
        public TransactionRefreshCacheHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient) : base(systemConfig, logger, organizationContext)
        {
            this._transactionRefreshCache = new TransactionRefreshCache(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var refreshCacheResult = await this._transactionRefreshCache.HandleQueuedActionAsync(actionInstance, cancellationToken);
            // Any non-successful outcome is passed back unchanged, keeping its type and data.
            if (refreshCacheResult.Type != QueuedActionHandlerOutcomeType.Successful)
            {
                return refreshCacheResult;
            }
            
            // The inner result's Data is nested under Transactions. If Data is not a
            // SuccessOutput, the as cast leaves Transactions null. Successful is called with this
            // payload alone.
            return QueuedActionHandlerOutcome.Successful(new TransactionRefreshCacheSuccessOutput
            {
                Transactions = refreshCacheResult.Data as SuccessOutput,
            });
        }
    }

    public class TransactionRefreshCacheSuccessOutput
    {
        public SuccessOutput Transactions { get; set; }
    }
}
