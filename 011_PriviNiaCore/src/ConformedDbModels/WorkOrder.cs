namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a WorkOrder in your source ERP.
    /// </summary>
    public class WorkOrder : ConformedBase
    {
    }
}
