/*
 * Registers one queued action handler for each inbound vista/in/2 data object action, each keyed
 * by a pointer of the form vista/in/2/<object>/<action>. Each registration pairs a handler type
 * with a QueuedActionHandlerConfig. That config's ProcessQueuedEvent flag comes from a per-object
 * Enable_* switch in the service's ApiConfig. QueuedActionHandlerApiServiceV2 supplies both Config
 * and the registration method, and the flags are read only after the base constructor has
 * finished. A missing level anywhere in the config chain turns the flag off instead of throwing.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Threading;
using Velrilin.Attachments.Vista._in.v2.adj_batch_entries.add;
using Velrilin.Attachments.Vista._in.v2.adj_batch_entries.change;
using Velrilin.Attachments.Vista._in.v2.adj_batch_entries.remove;
using Velrilin.Attachments.Vista._in.v2.adj_batches.add;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats.add;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats.add_component;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats.change;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats.change_component;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats.remove_component;
using Velrilin.Attachments.Vista._in.v2.location_mats.add;
using Velrilin.Attachments.Vista._in.v2.location_mats.add_addlums;
using Velrilin.Attachments.Vista._in.v2.location_mats.change;
using Velrilin.Attachments.Vista._in.v2.location_mats.change_addlum;
using Velrilin.Attachments.Vista._in.v2.location_mats.remove_addlum;
using Velrilin.Attachments.Vista._in.v2.locations.add;
using Velrilin.Attachments.Vista._in.v2.locations.change;
using Velrilin.Attachments.Vista._in.v2.transfer_bat_entries.add;
using Velrilin.Attachments.Vista._in.v2.transfer_bat_entries.change;
using Velrilin.Attachments.Vista._in.v2.transfer_bat_entries.remove;
using Velrilin.Attachments.Vista._in.v2.transfer_batches.add;
using Velrilin.Attachments.Vista._in.v2.transfer_batches.post;

namespace Velrilin.Attachments.Vista._in.v2
{
    /// <summary>
    /// Binds the runner to ServiceName and names ActionProcessorConfig and ViewpointSystemConfig as
    /// its config types, which are also the base class's generic arguments, so Config is typed as
    /// ActionProcessorConfig.
    /// </summary>
    [ServiceRunner(ServiceName, typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// It is const so the attribute above can use it. The pointer strings in the constructor
        /// share its vista/in/2 prefix but are written out separately, so renaming the service does
        /// not change them.
        /// </summary>
        public const string ServiceName = "vista/in/2 Action Processor";

        /// <summary>
        /// Each pointer below is registered exactly once, and each gets its own config object.
        /// Because of the ?. chain, a null Config, ApiConfig or group object yields false. For
        /// example, if Config.ApiConfig.Locations is null, both locations handlers are still
        /// registered, but with ProcessQueuedEvent = false.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // locations
            RegisterHandlerForDataObjectAction<AddLocationHandler>("vista/in/2/locations/add",
                new QueuedActionHandlerConfig {ProcessQueuedEvent = Config?.ApiConfig?.Locations?.Enable_add ?? false});
            // The add and change actions for locations have separate switches, so either can be
            // turned on without the other.
            RegisterHandlerForDataObjectAction<InLocationsChangeHandler>("vista/in/2/locations/change",
                new QueuedActionHandlerConfig {ProcessQueuedEvent = Config?.ApiConfig?.Locations?.Enable_change ?? false});
            
            // transfer_batches     
            RegisterHandlerForDataObjectAction<TransferBatchesActionHandler>("vista/in/2/transfer_batches/add",
                new QueuedActionHandlerConfig {ProcessQueuedEvent = Config?.ApiConfig?.TransferBatches?.Enable_add ?? false});
            // transfer_batches has add and post actions but no change action, and post is gated by
            // its own Enable_post flag, independent of Enable_add.
            RegisterHandlerForDataObjectAction<PostTransferBatchesActionHandler>("vista/in/2/transfer_batches/post",
                new QueuedActionHandlerConfig {ProcessQueuedEvent = Config?.ApiConfig?.TransferBatches?.Enable_post ?? false});
            // adj_batches
            RegisterHandlerForDataObjectAction<AddAdjBachesHandle>("vista/in/2/adj_batches/add",
                new QueuedActionHandlerConfig {ProcessQueuedEvent = Config?.ApiConfig?.AdjustmentBatches?.Enable_add ?? false});
            // adj_batch_entries
            RegisterHandlerForDataObjectAction<AddAdjBatchEntriesHandler>("vista/in/2/adj_batch_entries/add",
                new QueuedActionHandlerConfig {ProcessQueuedEvent = Config?.ApiConfig?.AdjustmentBatchEntries?.Enable_add ?? false});
            // Each of change and remove has its own flag, so enabling Enable_add on
            // AdjustmentBatchEntries leaves these two off unless they are set too.
            RegisterHandlerForDataObjectAction<ChangeAdjBatchEntriesHandler>("vista/in/2/adj_batch_entries/change",
                new QueuedActionHandlerConfig {ProcessQueuedEvent = Config?.ApiConfig?.AdjustmentBatchEntries?.Enable_change ?? false});
            // Remove is gated separately from add and change, so all three entry actions can be
            // switched one at a time.
            RegisterHandlerForDataObjectAction<RemoveAdjBatchEntriesHandler>("vista/in/2/adj_batch_entries/remove",
                new QueuedActionHandlerConfig {ProcessQueuedEvent = Config?.ApiConfig?.AdjustmentBatchEntries?.Enable_remove ?? false});
            // transfer_bat_entries
            RegisterHandlerForDataObjectAction<AddTransferBatchEntriesActionHandler>("vista/in/2/transfer_bat_entries/add",
                new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.TransferBatchEntries?.Enable_add ?? false });
            // These pointers use the transfer_bat_entries segment, while the config group is
            // TransferBatchEntries. The two names differ, so a rename has to touch both the
            // pointer strings and the property names.
            RegisterHandlerForDataObjectAction<ChangeTransferBatchEntriesActionHandler>("vista/in/2/transfer_bat_entries/change",
                new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.TransferBatchEntries?.Enable_change ?? false });
            // Like adj_batch_entries, transfer batch entries have add, change and remove, each
            // behind its own Enable_* flag.
            RegisterHandlerForDataObjectAction<RemoveTranferBatchEntryHandler>("vista/in/2/transfer_bat_entries/remove",
                new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.TransferBatchEntries?.Enable_remove ?? false });
            
            // location_mats
            RegisterHandlerForDataObjectAction<AddLocationMatHandler>("vista/in/2/location_mats/add",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.LocationMats?.Enable_add ?? false });
            // add_addlums is plural while change_addlum and remove_addlum are singular. Each
            // pointer and its Enable_* flag use the same spelling, so keep them matched when
            // editing.
            RegisterHandlerForDataObjectAction<AddAddlUmsLocationMatHandler>("vista/in/2/location_mats/add_addlums",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.LocationMats?.Enable_add_addlums ?? false });
            // Change on the material record is separate from the addlum actions, so Enable_change
            // does not gate change_addlum.
            RegisterHandlerForDataObjectAction<InLocationMatsChangeHandler>("vista/in/2/location_mats/change",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.LocationMats?.Enable_change ?? false });
            RegisterHandlerForDataObjectAction<ChangeAddlUmsLocationMatHandler>("vista/in/2/location_mats/change_addlum",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.LocationMats?.Enable_change_addlum ?? false });
            RegisterHandlerForDataObjectAction<RemoveAddlUmsLocationMatHandler>("vista/in/2/location_mats/remove_addlum",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.LocationMats?.Enable_remove_addlum ?? false });
        
            //bill_of_mats
            RegisterHandlerForDataObjectAction<AddBillOfMatsHandler>("vista/in/2/bill_of_mats/add",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.BillOfMats?.Enable_add ?? false });
            // Component actions have their own flags, so enabling Enable_add for bill_of_mats does
            // not enable add_component.
            RegisterHandlerForDataObjectAction<AddBillOfMatsComponentHandler>("vista/in/2/bill_of_mats/add_component",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.BillOfMats?.Enable_add_component ?? false });
            RegisterHandlerForDataObjectAction<InBillOfMatsChangeHandler>("vista/in/2/bill_of_mats/change",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.BillOfMats?.Enable_change ?? false });
            // change_component and remove_component each need their own flag, and there is no
            // remove action for the bill itself.
            RegisterHandlerForDataObjectAction<ChangeBillOfMatsComponentHandler>("vista/in/2/bill_of_mats/change_component",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.BillOfMats?.Enable_change_component ?? false });
            RegisterHandlerForDataObjectAction<RemoveBillOfMatsComponentHandler>("vista/in/2/bill_of_mats/remove_component",
               new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.BillOfMats?.Enable_remove_component ?? false });

        }
    }
}
