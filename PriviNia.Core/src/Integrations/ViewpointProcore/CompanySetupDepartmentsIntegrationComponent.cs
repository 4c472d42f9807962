/*
 * Registers the departments component under its name and datatype, with only the inherited base
 * settings.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("CompanySetup_Departments", IntegrationConfigHack.Datatype.Departments)]
    public class CompanySetupDepartmentsIntegrationComponent : IntegrationComponentConfig
    {
    }
}
