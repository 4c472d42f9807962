namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CostCodeCostType in your source ERP.
    /// </summary>
    public class CostCodeCostType : ConformedBase
    {
    }
}
