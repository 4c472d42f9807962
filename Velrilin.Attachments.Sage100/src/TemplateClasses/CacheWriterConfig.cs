/*
 * Defines the settings shape for the cache writer: an Api section holding one object section whose
 * Enable flag CacheWriter reads to decide whether that object is uploaded; Title and Description
 * attributes label the fields in the config schema.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Velrilin.Attachments.Sage100.ConfigModels;

namespace Velrilin.Attachments.Sage100.TemplateClasses
{
    public class CacheWriterConfig: ConfigBase
    {
        [Title("TODOpartnerurlpart/TODOsiurlpart/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// The nested sections are created up front, so a fresh config never has a null ApiConfig
        /// or object section, and Enable starts as false.
        /// </summary>
        public CacheWriterConfig()
        {
            ApiConfig = new Api() { TODOobject = new TODOobject() };
        }

        public class Api
        {
            [Title("TODOobjectFriendlyName")]
            public TODOobject TODOobject { get; set; }
        }

        public class TODOobject
        {
            [Description("TODOview, and TODOview -> TODOpartnerurlpart/TODOsiurlpart/TODOversion/TODOobject")]
            public bool Enable { get; set; }
        }
    }
}
