namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorComplianceSetsVendorCompliances in your source ERP.
    /// </summary>
    public class VendorComplianceSetsVendorCompliances : ConformedBase
    {
    }
}
