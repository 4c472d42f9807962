/*
 * Service configuration for the internal cache writer, with one on/off switch per data object. The
 * constructor creates both sections, so a fresh config has every Enable false instead of null
 * sections.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.internal_api.v2
{
    public class CacheWriterConfig : ConfigBase
    {
        [Title("vista/internal/2")]
        public Api ApiConfig { get; set; }
        public CacheWriterConfig()
        {
            ApiConfig = new Api
            {
                DDDTShared = new dddtshared(),UserProfiles = new UserProfiles(),
            };
        }
        public class Api
        {
            [Title("DDDTShared")]
            public dddtshared DDDTShared { get; set; }
            [Title("User Profiles")]
            public UserProfiles UserProfiles { get; set; }
        }
        public class dddtshared
        {
            [Description("DDDTShared -> vista/internal/2/dddtshared")]
            public bool Enable { get; set; }
        }
        public class UserProfiles
        {
            [Description("DDUP -> vista/internal/2/user_profiles")]
            public bool Enable { get; set; }
        }
    }
}
