namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ProjectVendor in your source ERP.
    /// </summary>
    public class ProjectVendor : ConformedBase
    {
    }
}
