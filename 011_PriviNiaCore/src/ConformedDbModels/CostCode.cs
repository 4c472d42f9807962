namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CostCode in your source ERP.
    /// </summary>
    public class CostCode : ConformedBase
    {
    }
}
