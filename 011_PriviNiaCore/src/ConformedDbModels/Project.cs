namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Project in your source ERP.
    /// </summary>
    public class Project : ConformedBase
    {
    }
}
