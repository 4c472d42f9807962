namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ProjectContact in your source ERP.
    /// </summary>
    public class ProjectContact : ConformedBase
    {
    }
}
