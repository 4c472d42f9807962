namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a PurchaseOrderLineItem in your source ERP.
    /// </summary>
    public class PurchaseOrderLineItem : ConformedBase
    {
    }
}
