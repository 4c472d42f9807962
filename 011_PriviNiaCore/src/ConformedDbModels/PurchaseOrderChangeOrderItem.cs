namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a PurchaseOrderChangeOrderItem in your source ERP.
    /// </summary>
    public class PurchaseOrderChangeOrderItem : ConformedBase
    {
    }
}
