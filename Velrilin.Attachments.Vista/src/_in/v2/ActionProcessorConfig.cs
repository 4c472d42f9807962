/*
 * Holds the switches for the vista/in/2 group of inbound actions: a root ApiConfig, one nested
 * class per record kind, and one bool per action inside each class. The Description on each flag
 * names the action path it governs, and the Title on each group gives its label. The constructor
 * fills in every group, so the tree is complete after construction. Each flag starts false, so an
 * action stays off until its flag is set to true.
 */
using PriviNia.Core;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista._in.v2
{
    /// <summary>
    /// Inherits the queued action handler service settings and adds only the ApiConfig tree; all
    /// per-action settings live in the nested classes below.
    /// </summary>
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// The root title is the shared prefix of every action path in the flag descriptions below.
        /// </summary>
        [Title("vista/in/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Creates all seven group objects up front, so reading a flag such as
        /// ApiConfig.Locations.Enable_add on a new instance gives false instead of failing on a
        /// null group.
        /// </summary>
        public ActionProcessorConfig()
        {
            ApiConfig = new Api
            {
                Locations = new Locations(),
                TransferBatches = new TransferBatches(),
                AdjustmentBatches = new AdjustmentBaches(),
                AdjustmentBatchEntries = new AdjustmentBatchEntries(),
                TransferBatchEntries = new TransferBatchEntries(),
                LocationMats = new LocationMats(),
                BillOfMats = new BillOfMats(),
            };
        }

        /// <summary>
        /// One property per record kind; each property type is a nested class of flags, and its
        /// Title is the label for that group.
        /// </summary>
        public class Api
        {
            [Title("Transfer Batches")]
            public TransferBatches TransferBatches { get; set; }

            [Title("Adjustment Batches")]
            public AdjustmentBaches AdjustmentBatches { get; set; }

            [Title("Adjustment Batch Entries")]
            public AdjustmentBatchEntries AdjustmentBatchEntries { get; set; }

            [Title("Transfer Batch Entries")]
            public TransferBatchEntries TransferBatchEntries { get; set; }

            [Title("Location Materials")]
            public LocationMats LocationMats { get; set; }

            [Title("Locations")]
            public Locations Locations { get; set; }

            [Title("BillOfMats")]
            public BillOfMats BillOfMats { get; set; }
        }
        /// <summary>
        /// Transfer batches can be added and posted; no other group has a post flag.
        /// </summary>
        public class TransferBatches
        {

            [Description("vista/in/2/transfer_batches/add")]
            public bool Enable_add { get; set; }


            [Description("vista/in/2/transfer_batches/post")]
            public bool Enable_post { get; set; }
        }
        /// <summary>
        /// Adjustment batches have only an add flag, unlike transfer batches.
        /// </summary>
        public class AdjustmentBaches
        {

            [Description("vista/in/2/adj_batches/add")]
            public bool Enable_add { get; set; }
        }
        /// <summary>
        /// Entries in adjustment batches can be added, changed and removed, each under its own
        /// flag.
        /// </summary>
        public class AdjustmentBatchEntries
        {
            [Description("vista/in/2/adj_batch_entries/add")]
            public bool Enable_add { get; set; }

            [Description("vista/in/2/adj_batch_entries/change")]
            public bool Enable_change { get; set; }

            [Description("vista/in/2/adj_batch_entries/remove")]
            public bool Enable_remove { get; set; }
        }
        public class TransferBatchEntries
        {
            [Description("vista/in/2/transfer_bat_entries/add")]
            public bool Enable_add { get; set; }

            [Description("vista/in/2/transfer_bat_entries/change")]
            public bool Enable_change { get; set; }

            [Description("vista/in/2/transfer_bat_entries/remove")]
            public bool Enable_remove { get; set; }
        }
        /// <summary>
        /// Location materials have five flags, including ones for addlum records that no other
        /// group has.
        /// </summary>
        public class LocationMats
        {

            [Description("vista/in/2/location_mats/add")]
            public bool Enable_add { get; set; }

            [Description("vista/in/2/location_mats/add_addlums")]
            public bool Enable_add_addlums { get; set; }

            [Description("vista/in/2/location_mats/change")]
            public bool Enable_change { get; set; }

            [Description("vista/in/2/locations/change_addlum")]
            public bool Enable_change_addlum { get; set; }

            [Description("vista/in/2/locations/remove_addlum")]
            public bool Enable_remove_addlum { get; set; }
        }
        public class Locations
        {

            [Description("vista/in/2/locations/add")]
            public bool Enable_add { get; set; }

            [Description("vista/in/2/locations/change")]
            public bool Enable_change { get; set; }
        }
        /// <summary>
        /// Bill of materials flags cover the header (add, change) and its components (add, change,
        /// remove) separately.
        /// </summary>
        public class BillOfMats
        {
            [Description("vista/in/2/bill_of_mats/add")]
            public bool Enable_add { get; set; }

            [Description("vista/in/2/bill_of_mats/change")]
            public bool Enable_change { get; set; }

            [Description("vista/in/2/bill_of_mats/add_component")]
            public bool Enable_add_component { get; set; }

            [Description("vista/in/2/bill_of_mats/change_component")]
            public bool Enable_change_component { get; set; }

            [Description("vista/in/2/bill_of_mats/remove_component")]
            public bool Enable_remove_component { get; set; }
        }
    }
}
