namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CreditMemoLineItem in your source ERP.
    /// </summary>
    public class CreditMemoLineItem : ConformedBase
    {
    }
}
