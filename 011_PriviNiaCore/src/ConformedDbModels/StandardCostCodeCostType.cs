namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a StandardCostCodeCostType in your source ERP.
    /// </summary>
    public class StandardCostCodeCostType : ConformedBase
    {
    }
}
