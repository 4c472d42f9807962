namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractChangeOrder in your source ERP.
    /// </summary>
    public class SubcontractChangeOrder : ConformedBase
    {
    }
}
