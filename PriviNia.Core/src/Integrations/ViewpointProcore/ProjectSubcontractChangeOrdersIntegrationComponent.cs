/*
 * Registers the subcontract change order component by key, with no settings of its own.
 */
namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_SubcontractChangeOrders", IntegrationConfigHack.Datatype.SubcontractChangeOrders)]
    public class ProjectSubcontractChangeOrdersIntegrationComponent : IntegrationComponentConfig
    {
    }
}
