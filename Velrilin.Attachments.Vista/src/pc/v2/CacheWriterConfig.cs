/*
 * Settings schema for the vista/pc/2 cache writer: an Enable flag under
 * ApiConfig.potential_projects controls upload of the object read from PCPotentialWork.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.pc.v2 {

    public class CacheWriterConfig : ConfigBase {
        [Title("vista/pc/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Pre-builds the nested sections so a new config has Enable false rather than a null
        /// section.
        /// </summary>
        public CacheWriterConfig() {
            ApiConfig = new Api {
                potential_projects = new potential_projects()
            };
        }

        public class Api {
            [Title("Potential Projects")]
            public potential_projects potential_projects { get; set; }
        }

        public class potential_projects {
            [Description("PCPotentialWork -> vista/pc/2/potential_projects")]
            public bool Enable { get; set; }
        }
    }
}
