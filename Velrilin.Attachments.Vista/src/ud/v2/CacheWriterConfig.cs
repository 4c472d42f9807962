/*
 * Configuration for the vista/ud/2 cache writer, exposing one switch that turns on the
 * UDTH-to-ud_tables upload.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.ud.v2
{
    public class CacheWriterConfig : ConfigBase
    {
        // Sections and properties
        // -----------------------

        [Title("vista/ud/2")]
        public Api ApiConfig { get; set; }

        public CacheWriterConfig()
        {
            // Creating the section up front gives Enable a default of false rather than leaving a
            // null section.
            ApiConfig = new Api
            {
                ud_tables = new ud_tables { },
            };
        }

        public class ud_tables
        {
            [Description("UDTH -> vista/ud/2/ud_tables")]
            public bool Enable { get; set; }
        }

        public class Api
        {
            [Title("User Defined Tables")]
            public ud_tables ud_tables { get; set; }
        }
    }
}
