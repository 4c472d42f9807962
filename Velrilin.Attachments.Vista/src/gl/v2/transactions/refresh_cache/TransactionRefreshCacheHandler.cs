/*
 * Runs a queued GL transaction refresh action by delegating to one TransactionRefreshCache and
 * rewrapping its success data under a Transactions property.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista.gl.v2.transactions.refresh_cache
{
    public class TransactionRefreshCacheHandler : ActionHandlerBase
    {
        private readonly TransactionRefreshCache _transactionRefreshCache;

        public TransactionRefreshCacheHandler(ViewpointSystemConfig systemConfig, ILogger logger,
            IOrganizationContext organizationContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient) 
            : base(systemConfig, logger, organizationContext)
        {
            // The handler owns a single TransactionRefreshCache built from the same dependencies
            // it received.
            _transactionRefreshCache = new TransactionRefreshCache(systemConfig, logger, organizationContext, 
                dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            var outcome = await _transactionRefreshCache.HandleQueuedActionAsync(actionInstance, cancellationToken);
            // Failed or other non-successful outcomes pass through unchanged.
            if (outcome.Type != QueuedActionHandlerOutcomeType.Successful) return outcome;
            // Data is cast with as, so if it is not a SuccessOutput, Transactions is null instead
            // of throwing.
            return QueuedActionHandlerOutcome.Successful(new TransactionRefreshCacheSuccessOutput()
            {
                Transactions = outcome.Data as SuccessOutput,
            });
        }
    }
}
