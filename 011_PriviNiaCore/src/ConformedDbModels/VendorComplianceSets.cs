namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorComplianceSets in your source ERP.
    /// </summary>
    public class VendorComplianceSets : ConformedBase
    {
    }
}
