/*
 * Registers the purchase order change order component by key, with no settings of its own.
 */
namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_PurchaseOrderChangeOrders", IntegrationConfigHack.Datatype.PurchaseOrderChangeOrders)]
    public class ProjectPurchaseOrderChangeOrdersIntegrationComponent : IntegrationComponentConfig
    {
    }
}
