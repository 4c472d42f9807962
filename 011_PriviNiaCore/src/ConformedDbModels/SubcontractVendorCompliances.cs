namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractVendorCompliances in your source ERP.
    /// </summary>
    public class SubcontractVendorCompliances : ConformedBase
    {
    }
}
