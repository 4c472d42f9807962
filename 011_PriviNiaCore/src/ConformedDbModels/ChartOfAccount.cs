namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ChartOfAccount in your source ERP.
    /// </summary>
    public class ChartOfAccount : ConformedBase
    {
    }
}
