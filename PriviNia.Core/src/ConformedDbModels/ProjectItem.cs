namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ProjectItem in your source ERP.
    /// </summary>
    public class ProjectItem : ConformedBase
    {
    }
}
