/*
 * Registers the subcontract component by key, with no settings of its own.
 */
namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_Subcontracts", IntegrationConfigHack.Datatype.Subcontracts)]
    public class ProjectSubcontractsIntegrationComponent : IntegrationComponentConfig
    {
    }
}
