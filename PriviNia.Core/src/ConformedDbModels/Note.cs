namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Note in your source ERP.
    /// </summary>
    public class Note : ConformedBase
    {
    }
}
