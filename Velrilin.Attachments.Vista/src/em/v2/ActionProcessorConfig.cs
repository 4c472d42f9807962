/*
 * Configuration for the vista/em/2 action processor. A single Api property groups one nested
 * section per data object, and each section holds boolean switches that the processor reads to
 * turn queued processing on for each action. Title and Description attributes from the config
 * schema namespace label the sections and switches with display names and action paths. The
 * constructor creates every section, so a fresh config has no null sections and every switch
 * starts false.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.em.v2
{
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        [Title("vista/em/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Pre-creating the sections means a default config enables nothing. A deserialized config
        /// may still set a section to null, and the processor's null-conditional reads cover that
        /// case.
        /// </summary>
        public ActionProcessorConfig()
        {
            ApiConfig = new Api() 
            { 
                equipment = new equipment(),
                meter_batch_entries = new meter_batch_entries(),
                meter_batches = new meter_batches(),
                usage_batch_entries = new usage_batch_entries(),
                usage_batches = new usage_batches(),
                location_transfers = new location_transfers(),
                work_orders = new work_orders(),
                fuel_batches = new fuel_batches(),
                fuel_batch_entries = new fuel_batch_entries()
            };
        }

        /// <summary>
        /// The nested class names are lowercase and match the Api property names and the path
        /// segments.
        /// </summary>
        public class meter_batches
        {

            /// <summary>
            /// This switch is named after the section rather than the verb; the processor reads it
            /// for meter_batches/add.
            /// </summary>
            [Description("vista/em/2/meter_batches/add")]
            public bool Enable_meter_batches { get; set; }
        }

        public class meter_batch_entries
        {
            [Description("vista/em/2/meter_batches_entries/add")]
            public bool Enable_add { get; set; }

            [Description("vista/em/2/meter_batches_entries/change")]
            public bool Enable_change { get; set; }
        }

        public class usage_batches
        {
            /// <summary>
            /// As in meter_batches, the switch is named after the section; it enables
            /// usage_batches/add.
            /// </summary>
            [Description("vista/em/2/usage_batches/add")]
            public bool Enable_usage_batches { get; set; }
        }

        public class usage_batch_entries
        {
            /// <summary>
            /// This switch is also named after its section, and it enables usage_batch_entries/add.
            /// </summary>
            [Description("vista/em/2/usage_batch_entries/add")]
            public bool Enable_usage_batch_entries { get; set; }
        }

        public class location_transfers
        {
            [Description("vista/em/2/location_transfers/add")]
            public bool Enable_add { get; set; }
        }

        public class equipment
        {
            [Description("vista/em/2/equipment/add")]
            public bool Enable_add { get; set; }

            [Description("vista/em/2/equipment/change")]
            public bool Enable_change { get; set; }
        }

        /// <summary>
        /// This is the only section with five switches, one for each work order action the
        /// processor registers.
        /// </summary>
        public class work_orders
        {
            [Description("vista/em/2/work_orders/add")]
            public bool Enable_add { get; set; }

            [Description("vista/em/2/work_orders/change")]
            public bool Enable_change { get; set; }

            [Description("vista/em/2/work_orders/change_item")]
            public bool Enable_change_item { get; set; }

            [Description("vista/em/2/work_orders/remove_item")]
            public bool Enable_remove_item { get; set; }

            [Description("vista/em/2/work_orders/add_item")]
            public bool Enable_add_item { get; set; }
        }

        /// <summary>
        /// This section holds a single upsert switch rather than an add switch.
        /// </summary>
        public class fuel_batches
        {
            [Description("vista/em/2/fuel_batches/upsert")]
            public bool Enable_upsert { get; set; }
        }

        public class fuel_batch_entries
        {
            [Description("vista/em/2/fuel_batch_entries/add")]
            public bool Enable_add { get; set; }

            [Description("vista/em/2/fuel_batch_entries/change")]
            public bool Enable_change { get; set; }
        }

        /// <summary>
        /// This is the root of the settings tree. The processor reaches each switch as
        /// ApiConfig.&lt;section&gt;.&lt;switch&gt;.
        /// </summary>
        public class Api
        {
            [Title("Equipment")]
            public equipment equipment { get; set; }

            [Title("Meter Batch Entries")]
            public meter_batch_entries meter_batch_entries { get; set; }

            [Title("Meter Batches")]
            public meter_batches meter_batches { get; set; }

            [Title("Usage Batch Entries")]
            public usage_batch_entries usage_batch_entries { get; set; }

            [Title("Usage Batches")]
            public usage_batches usage_batches { get; set; }

            [Title("Location Transfers")]
            public location_transfers location_transfers { get; set; }

            [Title("Work Orders")]
            public work_orders work_orders { get; set; }

            [Title("Fuel Batches")]
            public fuel_batches fuel_batches { get; set; }

            /// <summary>
            /// Each property here needs a matching instance in the constructor to start out
            /// non-null.
            /// </summary>
            [Title("Fuel Batch Entries")]
            public fuel_batch_entries fuel_batch_entries { get; set; }
        }
    }
}
