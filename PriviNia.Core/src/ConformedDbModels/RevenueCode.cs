namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a RevenueCode in your source ERP.
    /// </summary>
    public class RevenueCode : ConformedBase
    {
    }
}
