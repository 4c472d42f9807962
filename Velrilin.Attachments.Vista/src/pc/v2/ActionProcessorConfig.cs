/*
 * Settings for the vista/pc/2 action processor. They extend the queued-action handler settings
 * with an ApiConfig section whose potential_projects entry the constructor creates.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.pc.v2 {
    public class ActionProcessorConfig : PriviNia.Core.SystemInterface.QueuedActionHandlerServiceConfigV2 {
        [Title("vista/pc/2")]
        public Api ApiConfig { get; set; }

        public ActionProcessorConfig() {
            ApiConfig = new Api {
                potential_projects = new potential_projects()
            };
        }

        public class Api {
            public potential_projects potential_projects { get; set; }
        }

        /// <summary>
        /// Declares no properties, but keeps ApiConfig in the same shape as CacheWriterConfig.
        /// </summary>
        public class potential_projects {

        }
    }
}
