/*
 * Configuration for the WO cache writer, with one enable switch each for uploading WO headers and
 * WO sites. Both switches sit under an API section titled with the WO root.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;

public class WoCacheWriterConfig : ConfigBase
{
    public WoCacheWriterConfig()
    {
        // Both sections are created by the constructor, so both switches start false and are never
        // null by default.
        ApiConfig = new()
        {
            WoHeaderConfig = new WoHeaderConfig(),
            WoSiteConfig = new WoSiteConfig()
        };
    }

    [Title($"{WoConstants.ApiRoot}")]
    public Api ApiConfig { get; set; }
}

/// <summary>
/// This top-level Api class is separate from the Api class nested inside WoActionProcessorConfig.
/// </summary>
public class Api
{
    [Title($"WO Header")]
    public WoHeaderConfig WoHeaderConfig { get; set; }

    [Title("WO Site")]
    public WoSiteConfig WoSiteConfig { get; set; }
}

public class WoHeaderConfig
{
    [Description($"WO_HEADER_MC -> {WoConstants.WoHeader.ObjectCacheEndpoint}")]
    public bool Enable { get; set; }
}

public class WoSiteConfig
{
    [Description($"WO_ADDRESS_MC -> {WoConstants.WoSite.ObjectCacheEndpoint}")]
    public bool Enable { get; set; }
}
