namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorCompliances in your source ERP.
    /// </summary>
    public class VendorCompliances : ConformedBase
    {
    }
}
