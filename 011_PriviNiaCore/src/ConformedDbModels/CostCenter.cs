namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CostCenter in your source ERP.
    /// </summary>
    public class CostCenter : ConformedBase
    {
    }
}
