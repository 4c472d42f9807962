/*
 * Registers the cost types component under its name and datatype, with only the inherited base
 * settings.
 */
using PriviNia.Core.Integrations;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("CompanySetup_CostTypes", IntegrationConfigHack.Datatype.CostTypes)]
    public class CompanySetupCostTypesIntegrationComponent : IntegrationComponentConfig
    {
    }
}
