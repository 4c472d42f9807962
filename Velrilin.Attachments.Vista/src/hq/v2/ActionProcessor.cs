/*
 * Registers five queued action handlers for the hq/v2 materials object: change, add, add_addlum,
 * change_addlum and remove_addlum. Each is registered under its own "vista/hq/2/materials/..."
 * pointer and is switched on by a matching boolean in ActionProcessorConfig. The flags are read
 * once, in the constructor, when each registration is made. The config class builds its nested Api
 * and materials objects itself, so every flag starts out present and false.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.hq.v2.materials.change;
using Velrilin.Attachments.Vista.hq.v2.materials.add_addlum;
using Velrilin.Attachments.Vista.hq.v2.materials.change_addlum;
using Velrilin.Attachments.Vista.hq.v2.materials.remove_addlum;
using System.Configuration;
using Velrilin.Attachments.Vista.hq.v2.materials.add;

namespace Velrilin.Attachments.Vista.hq.v2
{
    [ServiceRunner("vista/hq/2 Action Processor", typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiService<ActionProcessorConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// This holds the same text as the ServiceRunner attribute above, but the two are separate
        /// literals, so editing one does not change the other.
        /// </summary>
        public const string ServiceName = "vista/hq/2 Action Processor";

        public ActionProcessor(IServiceJobContext jobContext, System.Threading.CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            if (!bool.TryParse(ConfigurationManager.AppSettings["EnableFormToolingV2"], out var EnableFormToolingV2))
                EnableFormToolingV2 = true;

            // Each registration pairs a handler type with its action pointer. ProcessQueuedEvent
            // comes from the matching flag, and a null Config, ApiConfig or materials link gives
            // false, so a missing section leaves that action unprocessed.
            RegisterHandlerForDataObjectAction<HqMaterialsChangeHandler>(
                "vista/hq/2/materials/change",
                new QueuedActionHandlerConfig()
                {
                        ProcessQueuedEvent = this.Config?.ApiConfig?.materials?.Enable_change ?? false,
                }
            );

            RegisterHandlerForDataObjectAction<HqMaterialsAddHandler>(
                "vista/hq/2/materials/add",
                new QueuedActionHandlerConfig()
                {
                        ProcessQueuedEvent = this.Config?.ApiConfig?.materials?.Enable_add ?? false,
                }
            );

            RegisterHandlerForDataObjectAction<HqMaterialsAddAddLumHandler>(
                "vista/hq/2/materials/add_addlum",
                new QueuedActionHandlerConfig()
                {
                        ProcessQueuedEvent = this.Config?.ApiConfig?.materials?.Enable_add_addlum ?? false,
                }
            );

            RegisterHandlerForDataObjectAction<ChangeMaterialAddlumHandler>(
                "vista/hq/2/materials/change_addlum",
                new QueuedActionHandlerConfig()
                {
                        ProcessQueuedEvent = this.Config?.ApiConfig?.materials?.Enable_change_addlum ?? false,
                }
            );

            RegisterHandlerForDataObjectAction<RemoveMaterialAddlumHandler>(
                "vista/hq/2/materials/remove_addlum",
                new QueuedActionHandlerConfig()
                {
                        ProcessQueuedEvent = this.Config?.ApiConfig?.materials?.Enable_remove_addlum ?? false,
                }
            );
        }
    }

    public class ActionProcessorConfig : QueuedActionHandlerServiceConfig
    {
        /// <summary>
        /// Creates ApiConfig and its materials section up front, so a new config has every Enable_
        /// flag present and false rather than a null section for the handlers to fall back on.
        /// </summary>
        public ActionProcessorConfig()
        {
            this.SystemInterfaceConfig = new SystemInterfaceConfig();
            this.ApiConfig = new Api()
            {

                materials = new materials()
            };
        }

        [Title("vista/ap/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each Description is the exact action pointer that the flag gates in ActionProcessor.
        /// Adding an action means adding a flag here as well as a registration there.
        /// </summary>
        public class materials
        {
            [Description("vista/hq/2/materials/change")]
            public bool Enable_change { get; set; }
            [Description("vista/hq/2/materials/add")]
            public bool Enable_add { get; set; }
            [Description("vista/hq/2/materials/add_addlum")]
            public bool Enable_add_addlum { get; set; }
            [Description("vista/hq/2/materials/change_addlum")]
            public bool Enable_change_addlum { get; set; }
            [Description("vista/hq/2/materials/remove_addlum")]
            public bool Enable_remove_addlum { get; set; }
        }

        /// <summary>
        /// Wrapper shown under the "vista/ap/2" title. Its only section is materials.
        /// </summary>
        public class Api
        {


            [Title("Materials")]
            public materials materials { get; set; }
        }

    }
}
