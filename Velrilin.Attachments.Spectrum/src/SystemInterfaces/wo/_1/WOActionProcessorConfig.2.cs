/*
 * Configuration for the WO action processor, exposing a single switch that enables the site add
 * action.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

public class WoActionProcessorConfig : QueuedActionHandlerServiceConfigV2
{
    public WoActionProcessorConfig()
    {
        // The nested objects are created up front, so a fresh config has Sites present with
        // Enable_add false rather than null.
        ApiConfig = new()
        {
            Sites = new()
        };
    }

    [Title($"{WoConstants.ApiRoot}")]
    public Api ApiConfig { get; set; }

    public class Api
    {
        [Title("Sites")]
        public sites Sites { get; set; }
    }

    public class sites
    {
        [Description(WoConstants.WoSite.Actions.add)]
        public bool Enable_add { get; set; }
    }
}
