/*
 * Hosts the queued action handlers for the vista/em/2 actions as one service runner. The
 * constructor registers one handler type per action path: meter, usage and fuel batches and their
 * entries, location transfers, equipment and work orders. It sets each registration's
 * ProcessQueuedEvent from a boolean in ActionProcessorConfig. Config can be read here because the
 * base constructor has already run. A missing config, section or flag leaves the action registered
 * but with queued processing off.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Threading;

namespace Velrilin.Attachments.Vista.em.v2
{
    /// <summary>
    /// The runner name here equals ServiceName. The two config types are the same ones passed as
    /// generic arguments to the base class.
    /// </summary>
    [ServiceRunner("vista/em/2 Action Processor", typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        public const string ServiceName = "vista/em/2 Action Processor";

        /// <summary>
        /// The job context and cancellation token go straight to the base class; the only work done
        /// here is registration.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // The meter and usage batch flags are named Enable_<section>, while most other
            // sections use Enable_<verb>. Each flag is read from the section named in its path.
            RegisterHandlerForDataObjectAction<meter_batches.add.Handler>("vista/em/2/meter_batches/add", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.meter_batches?.Enable_meter_batches ?? false
            });

            RegisterHandlerForDataObjectAction<meter_batch_entries.add.Handler>("vista/em/2/meter_batch_entries/add", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.meter_batch_entries?.Enable_add ?? false
            });

            RegisterHandlerForDataObjectAction<meter_batch_entries.change.Handler>("vista/em/2/meter_batch_entries/change", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.meter_batch_entries?.Enable_change ?? false
            });

            RegisterHandlerForDataObjectAction<usage_batches.add.Handler>("vista/em/2/usage_batches/add", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.usage_batches?.Enable_usage_batches ?? false
            });

            RegisterHandlerForDataObjectAction<usage_batch_entries.add.Handler>("vista/em/2/usage_batch_entries/add", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.usage_batch_entries?.Enable_usage_batch_entries ?? false
            });

            RegisterHandlerForDataObjectAction<location_transfers.add.Handler>("vista/em/2/location_transfers/add", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.location_transfers?.Enable_add ?? false
            });

            RegisterHandlerForDataObjectAction<equipment.add.Handler>("vista/em/2/equipment/add", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.equipment?.Enable_add ?? false
            });

            RegisterHandlerForDataObjectAction<equipment.change.Handler>("vista/em/2/equipment/change", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.equipment?.Enable_change ?? false
            });

            // Work orders get five registrations, one per verb, each with its own flag. The change
            // and change_item actions use different handler classes from the same namespace.
            RegisterHandlerForDataObjectAction<work_orders.add.WorkOrderAddHandler>("vista/em/2/work_orders/add", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.work_orders?.Enable_add ?? false
            });

            RegisterHandlerForDataObjectAction<work_orders.change.WorkOrderChangeHandler>("vista/em/2/work_orders/change", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.work_orders?.Enable_change ?? false
            });

            RegisterHandlerForDataObjectAction<work_orders.change.WorkOrderChangeItemHandler>("vista/em/2/work_orders/change_item", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.work_orders?.Enable_change_item ?? false
            });

            // remove_item and add_item come from separate handler namespaces but still share the
            // work_orders config section.
            RegisterHandlerForDataObjectAction<work_orders.remove.WorkOrderRemoveItemHandler>("vista/em/2/work_orders/remove_item", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.work_orders?.Enable_remove_item ?? false
            });

            RegisterHandlerForDataObjectAction<work_orders.add_item.WorkOrderAddItemHandler>("vista/em/2/work_orders/add_item", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.work_orders?.Enable_add_item ?? false,
            });

            // Fuel batches have a single upsert action instead of add, and it is enabled by
            // Enable_upsert.
            RegisterHandlerForDataObjectAction<fuel_batches.upsert.EmFuelBatchesUpsertActionHandler>("vista/em/2/fuel_batches/upsert", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.fuel_batches?.Enable_upsert ?? false
            });

            // Both fuel batch entry actions read their flags from the fuel_batch_entries section.
            RegisterHandlerForDataObjectAction<fuel_batch_entries.change.EmFuelBatchEntriesChangeActionHandler>("vista/em/2/fuel_batch_entries/change", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.fuel_batch_entries?.Enable_change ?? false
            });

            RegisterHandlerForDataObjectAction<fuel_batch_entries.add.EmFuelBatchEntriesAddHandler>("vista/em/2/fuel_batch_entries/add", new QueuedActionHandlerConfig
            {
                ProcessQueuedEvent = Config?.ApiConfig?.fuel_batch_entries?.Enable_add ?? false
            });
        }
    }
}
