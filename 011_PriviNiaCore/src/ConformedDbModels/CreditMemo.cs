namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CreditMemo in your source ERP.
    /// </summary>
    public class CreditMemo : ConformedBase
    {
    }
}
