/*
 * Registers the queued action handlers for the vista/sm/2 actions with the base queued-action
 * service. The constructor passes the job context and cancellation token to the base and then
 * registers seven handler types. Each goes under its action path with a QueuedActionHandlerConfig
 * whose ProcessQueuedEvent comes from the matching Enable_Add or Enable_Change setting in
 * ActionProcessorConfig. If ApiConfig or a section is null, the null-conditional chain falls
 * through to default, so that handler's ProcessQueuedEvent is false.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.sm.v2.agreements.add;
using Velrilin.Attachments.Vista.sm.v2.agreements.change;
using Velrilin.Attachments.Vista.sm.v2.customer.add;
using Velrilin.Attachments.Vista.sm.v2.customers.change;
using Velrilin.Attachments.Vista.sm.v2.wo_work_completeds.add_misc;
using Velrilin.Attachments.Vista.sm.v2.work_order_quotes.add;
using Velrilin.Attachments.Vista.sm.v2.work_orders_quotes.change;
using System.Threading;
using static Velrilin.Attachments.Vista.sm.v2.ActionProcessorConfig;

namespace Velrilin.Attachments.Vista.sm.v2
{
    /// <summary>
    /// The runner name literal here matches ServiceName below; changing one without the other makes
    /// them differ.
    /// </summary>
    [ServiceRunner("vista/sm/2 Action Processor", typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        public const string ServiceName = "vista/sm/2 Action Processor";

        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            // Register Handlers

            RegisterHandlerForDataObjectAction<wo_work_completeds.add_misc.Handler>(
                "vista/sm/2/wo_work_completeds/add_misc",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.WorkOrderCompleteds?.Enable_Add ?? default
                });


            RegisterHandlerForDataObjectAction<AddCustomerHandler>(
                "vista/sm/2/customers/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Customers?.Enable_Add ?? default
                });

            RegisterHandlerForDataObjectAction<ChangeCustomerHandler>(
                "vista/sm/2/customers/change",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Customers?.Enable_Change ?? default
                });

            RegisterHandlerForDataObjectAction<AddAgreementsHandler>(
                "vista/sm/2/agreements/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Agreements?.Enable_Add ?? default
                });

            RegisterHandlerForDataObjectAction<ChangeAgreementsHandler>(
                "vista/sm/2/agreements/change",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Agreements?.Enable_Change ?? default
                });

            // ChangeWorkOrderHandler is registered under the work_order_quotes change path and is
            // gated by WorkOrderQuotes.Enable_Change, not by a work-order setting.
            RegisterHandlerForDataObjectAction<ChangeWorkOrderHandler>(
                "vista/sm/2/work_order_quotes/change",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.WorkOrderQuotes?.Enable_Change ?? default
                });

            // The add path for work order quotes uses the same WorkOrderQuotes section as the
            // change path above, so both depend on that one section being present.
            RegisterHandlerForDataObjectAction<AddWorkOrderQuotesHandler>(
                "vista/sm/2/work_order_quotes/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.WorkOrderQuotes?.Enable_Add ?? default
                });
        }
    }
}
