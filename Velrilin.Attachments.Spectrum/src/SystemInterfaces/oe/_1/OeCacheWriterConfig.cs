/*
 * Holds the config tree for the oe/1 cache writer, which has a single Enable flag for ship vias.
 * The property initializers give a newly built config non-null sections, so Enable reads false
 * until it is set.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.oe._1
{
    public class OeCacheWriterConfig : ConfigBase
    {
        [Title("spectrum/oe/1")] 
        public Api ApiConfig { get; set; } = new Api();
    }

    public class Api
    {
        [Title("Ship Vias")]
        public ShipViasConfig ShipViasConfig { get; set; } = new ShipViasConfig();
    }

    public class ShipViasConfig
    {
        [Description("OE_SHIP_VIA_MC-> spectrum/oe/1/ship_vias")]
        public bool Enable { get; set; }
    }
}
