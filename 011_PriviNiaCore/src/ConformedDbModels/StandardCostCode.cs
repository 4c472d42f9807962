namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a StandardCostCode in your source ERP.
    /// </summary>
    public class StandardCostCode : ConformedBase
    {
    }
}
