/*
 * Settings for the purchase order component, registered by key with the purchase orders datatype.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.ViewpointProcore
{
    [IntegrationConfig("Project_PurchaseOrders", IntegrationConfigHack.Datatype.PurchaseOrders)]
    public class ProjectPurchaseOrdersIntegrationComponent : IntegrationComponentConfig
    {
        /// <summary>
        /// This is a single switch that defaults to false, which leaves the PO module mapping in
        /// place.
        /// </summary>
        [Title("Purchase Order Mapping Options")]
        [Description("Select this Option if a customer does not use the Viewpoint PO Module. This setting will map POs and POCOs to Viewpoint as SLs and SLCOs.")]
        public bool NoPoModule { get; set; }
    }
}
