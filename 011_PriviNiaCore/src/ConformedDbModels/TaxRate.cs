namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a TaxRate in your source ERP.
    /// </summary>
    public class TaxRate : ConformedBase
    {
    }
}
