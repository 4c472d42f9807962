/*
 * Routes queued actions to handlers by matching each action's type string, ignoring case, against
 * the class names of a fixed set of handler instances built in the constructor. Save-local
 * handlers get the configuration, logger and organization context. Refresh-cache handlers also get
 * the change detector provider, HTTP client factory and app network explorer client. The same name
 * match decides both which handler runs an action and whether Info Center filtering is allowed for
 * an action type. In each case the match must be unique.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.sl.v2.change_orders.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.co_items.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.co_items.save_local;
using Velrilin.Attachments.Vista.sl.v2.incur_cost.save_local;
using Velrilin.Attachments.Vista.sl.v2.job_change_orders.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.job_change_orders.save_local;
using Velrilin.Attachments.Vista.sl.v2.job_material_ordered.save_local;
using Velrilin.Attachments.Vista.sl.v2.job_purchase_orders.save_local;
using Velrilin.Attachments.Vista.sl.v2.job_sublets.save_local;
using Velrilin.Attachments.Vista.sl.v2.job_transactions.remove_invoice;
using Velrilin.Attachments.Vista.sl.v2.job_transactions.save_as_matched;
using Velrilin.Attachments.Vista.sl.v2.job_transactions.save_local;
using Velrilin.Attachments.Vista.sl.v2.material_ordered.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.material_ordered.save_local;
using Velrilin.Attachments.Vista.sl.v2.purchase_orders.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.purchase_orders.save_local;
using Velrilin.Attachments.Vista.sl.v2.receipts_header.save_as_matched;
using Velrilin.Attachments.Vista.sl.v2.receipts_header.save_local;
using Velrilin.Attachments.Vista.sl.v2.sl_items.save_local;
using Velrilin.Attachments.Vista.sl.v2.subcontract_invoice.save_local;
using Velrilin.Attachments.Vista.sl.v2.subcontracts.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.sl_items.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.sublets.refresh_cache;
using Velrilin.Attachments.Vista.sl.v2.subs.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    public class ActionRouter : IActionRouter
    {
        /// <summary>
        /// These constructor dependencies are kept as fields; the handlers below receive the same
        /// instances, so all handlers built by one router share one configuration, logger and
        /// organization context.
        /// </summary>
        private readonly ViewpointSystemConfig _systemConfig;
        private readonly ILogger _logger;
        private readonly IOrganizationContext _organizationContext;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        /// <summary>
        /// Lookup scans this list by class name, so the order of entries has no effect on which
        /// handler is chosen.
        /// </summary>
        private readonly List<ActionHandlerBase> _handlers;

        public ActionRouter(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient,
                            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider)
        {
            _systemConfig = systemConfig;
            _logger = logger;
            _organizationContext = organizationContext;
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // The handlers are built once per router and reused for every action. Each entry's
            // class name is the action type string it answers to, so two handler types with the
            // same class name in different namespaces would make that action type fail both lookup
            // and filtering.
            _handlers = new List<ActionHandlerBase>
                        {
                            new JobPurchaseOrdersSaveLocalHandler(systemConfig, logger, organizationContext),
                            new JobMaterialOrderedSaveLocalHandler(systemConfig, logger, organizationContext),
                            new JobTransactionsSaveLocalHandler(systemConfig, logger, organizationContext),
                            new JobTransactionSaveAsMatchedHandler(systemConfig, logger, organizationContext),
                            new JobTransactionDeleteInvoiceHandler(systemConfig, logger, organizationContext),
                            new ReceiptsHeaderSaveLocalHandler(systemConfig, logger, organizationContext),
                            new ReceiptsHeaderSaveAsMatchedHandler(systemConfig, logger, organizationContext),
                            new JobChangeOrderSaveLocalHandler(systemConfig, logger, organizationContext),
                            new PoAndMoaRefreshCacheHandler(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new JobChangeOrdersAndItemsRefreshCacheHandler(systemConfig, logger, organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new SubcontractInvoiceJobTransactionsSaveLocalHandler(systemConfig, logger, organizationContext), // save_local_vista_AP_invoice_flow
                            new SubcontractInvoiceVistaAPTransactionDetailSaveLocalHandler(systemConfig, logger, organizationContext),
                            new SubcontractInvoiceVistaAPTransactionSaveLocalHandler(systemConfig, logger, organizationContext),
                            new ItemsSaveLocalHandler(systemConfig, logger, organizationContext),
                            new JobSubletSaveLocalHandler(systemConfig, logger, organizationContext),
                            new IncurCostSaveLocalHandler(systemConfig, logger, organizationContext),
                            new SlItemsRefreshCacheHandler(systemConfig, logger, _organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new SubcontractsRefreshCacheHandler(systemConfig, logger, _organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new SlChangeOrdersRefreshCacheHandler(systemConfig, logger, _organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new CoItemsRefreshCacheHandler(systemConfig, logger, _organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new SubsRefreshCacheHandler(systemConfig, logger, _organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new SubletsRefreshCacheHandler(systemConfig, logger, _organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new PurchaseOrdersRefreshCacheHandler(systemConfig, logger, _organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new MaterialOrderedRefreshCacheHandler(systemConfig, logger, _organizationContext, dataObjectChangeDetectorProvider, httpClientFactory, appNetworkExplorerClient),
                            new JobChangeOrderItemsSaveLocalHandler(systemConfig, logger, organizationContext),
                        };
        }

        /// <summary>
        /// This is true regardless of configuration; whether a given action type can actually be
        /// filtered is decided per name by the methods below.
        /// </summary>
        public bool CanFilterInfoCenter => true;

        public bool CanFilterInfoCenterQueuedActions(IEnumerable<string> actionTypeNames)
        {
            // Distinct compares by exact text, so "A" and "a" are both checked. An empty sequence
            // returns true because All over nothing is true. A single null or unmatched name makes
            // the whole result false.
            return actionTypeNames.Distinct().All(CanFilterInfoCenterQueuedActions);
        }

        public bool CanFilterInfoCenterQueuedActions(string actionTypeName)
        {
            // Trim lets " JobSubletSaveLocalHandler " match. ToLower does not change the result
            // because the comparison below already ignores case. A null name stays null and
            // matches no handler.
            var normalizedActionTypeNameForInfoCenterFiltering = actionTypeName?.ToLower().Trim();
            var handlerCount = _handlers.Count(x => String.Equals(x.GetType().Name, normalizedActionTypeNameForInfoCenterFiltering, StringComparison.InvariantCultureIgnoreCase));

            // Both zero matches and duplicate class names return false, which mirrors the two
            // exceptions thrown by GetActionHandlerFor.
            return handlerCount == 1;
        }

        public IActionHandler GetActionHandlerFor(ActionInstance actionInstance)
        {
            // Matches are counted first so that zero and multiple matches get different messages
            // before Single runs. Unlike the filter check, the action type is not trimmed here, so
            // surrounding spaces lead to the no-handler exception.
            var matchingHandlersCount = _handlers.Count(_ => String.Compare(_.GetType().Name, actionInstance.ActionType, StringComparison.InvariantCultureIgnoreCase) == 0);
            if (matchingHandlersCount == 0)
                throw new Exception($"There is no handler registered for action type '{actionInstance.ActionType}'.");
            if (matchingHandlersCount > 1)
                throw new Exception($"There are multiple handlers registered for action type '{actionInstance.ActionType}'.");

            // This returns the shared instance from the list rather than a new handler. Because
            // the count above is exactly one, Single cannot throw here.
            return _handlers.Single(_ => String.Compare(_.GetType().Name, actionInstance.ActionType, StringComparison.InvariantCultureIgnoreCase) == 0);
        }
    }
}
