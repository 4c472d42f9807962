namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractItem in your source ERP.
    /// </summary>
    public class SubcontractItem : ConformedBase
    {
    }
}
