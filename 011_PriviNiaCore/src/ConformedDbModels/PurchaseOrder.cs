namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a PurchaseOrder in your source ERP.
    /// </summary>
    public class PurchaseOrder : ConformedBase
    {
    }
}
