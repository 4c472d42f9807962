/*
 * Registers the user sync component by key, with no settings of its own.
 */
namespace PriviNia.Core.Integrations.SpectrumApeMobile
{
    [IntegrationConfig("SpectrumApeMobileUserToUser", IntegrationConfigHack.Datatype.Users)]
    public class UserIntegrationComponent : IntegrationComponentConfig
    {

    }
}
