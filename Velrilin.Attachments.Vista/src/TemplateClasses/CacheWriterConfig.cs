using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.TemplateClasses
{
    public class CacheWriterConfig : ConfigBase
    {
        // Sections and properties
        // -----------------------

        [Title("TODOpartnerurlpart/TODOsiurlpart/2")]
        public Api ApiConfig { get; set; }

        public CacheWriterConfig()
        {
            // Both levels are created up front, so a new config has non-null sections and Enable
            // false, which keeps the writer's upload flag off until it is set.
            ApiConfig = new Api
            {
                TODOobject = new TODOobject { },
            };
        }

        public class TODOobject
        {
            [Description("TODOview, and TODOview -> TODOpartnerurlpart/TODOsiurlpart/TODOversion/TODOobject")]
            public bool Enable { get; set; }
        }

        public class Api
        {
            [Title("TODOobjectFriendlyName")]
            public TODOobject TODOobject { get; set; }
        }
    }
}
