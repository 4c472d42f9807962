/*
 * Registers the project vendor component by key, with no settings of its own.
 */
namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_Vendors", IntegrationConfigHack.Datatype.ProjectVendors)]
    public class ProjectVendorsIntegrationComponent : IntegrationComponentConfig
    {
    }
}
