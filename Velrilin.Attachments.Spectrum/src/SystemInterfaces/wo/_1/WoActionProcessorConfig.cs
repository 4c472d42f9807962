/*
 * Defines the settings schema for the work-order action processor: a titled API section holding a
 * Sites group whose Enable_add flag defaults to false. The constructor pre-creates both nested
 * objects so lookups find them.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

public class WoActionProcessorConfig : QueuedActionHandlerServiceConfigV2
{
    public WoActionProcessorConfig()
    {
        ApiConfig = new Api()
        {
            Sites = new sites()
        };
    }

    [Title("spectrum/wo/1")]
    public Api ApiConfig { get; set; }

    public class Api
    {
        [Title("Sites")]
        public sites Sites { get; set; }
    }

    public class sites
    {
        [Description($"spectrum/wo/1/wo_sites/add")]
        public bool Enable_add { get; set; }
    }
}
