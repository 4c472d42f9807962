namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractChangeOrderItem in your source ERP.
    /// </summary>
    public class SubcontractChangeOrderItem : ConformedBase
    {
    }
}
