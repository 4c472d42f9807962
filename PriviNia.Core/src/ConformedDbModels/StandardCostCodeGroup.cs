namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a StandardCostCodeGroup in your source ERP.
    /// </summary>
    public class StandardCostCodeGroup : ConformedBase
    {
    }
}
