
/*
 * Marks the integration config joining APE Mobile and Spectrum, with no members.
 */
namespace PriviNia.Core.Integrations.SpectrumApeMobile
{
    [SourceAndTargetSystems("APE Mobile", "Spectrum")]
    public class SpectrumApeMobileIntegrationConfig : IntegrationConfig
    {
    }
}
