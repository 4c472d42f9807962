namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CostType in your source ERP.
    /// </summary>
    public class CostType : ConformedBase
    {
    }
}
