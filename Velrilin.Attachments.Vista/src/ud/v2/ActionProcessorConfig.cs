/*
 * Configuration for the vista/ud/2 action processor. It adds a ud_table_data section with one
 * switch per queued action to the base queued-action settings.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ud.v2
{
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        // Sections and properties
        // -----------------------

        [Title("vista/ud/2")]
        public Api ApiConfig { get; set; }

        public ActionProcessorConfig()
        {
            // The section is created up front so both flags exist and default to false; neither
            // action processes queued events until its flag is set to true.
            ApiConfig = new Api
            {
                ud_table_data = new ud_table_data { },
            };
        }

        public class ud_table_data
        {
            /// <summary>
            /// These Description strings match the action names registered in ActionProcessor.
            /// </summary>
            [Description("vista/ud/2/ud_table_data/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }
            [Description("vista/ud/2/ud_table_data/refresh_many")]
            public bool Enable_refresh_many { get; set; }
        }

        public class Api
        {
            public ud_table_data ud_table_data { get; set; }
        }
    }
}
