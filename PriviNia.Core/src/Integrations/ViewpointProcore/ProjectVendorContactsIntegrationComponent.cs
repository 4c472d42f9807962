/*
 * Registers the vendor contact component by key, with no settings of its own.
 */
namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_VendorContacts", IntegrationConfigHack.Datatype.ProjectVendorContacts)]
    public class ProjectVendorContactsIntegrationComponent : IntegrationComponentConfig
    {
    }
}
