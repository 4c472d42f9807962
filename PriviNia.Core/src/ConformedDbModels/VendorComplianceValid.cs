namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorComplianceValid in your source ERP.
    /// </summary>
    public class VendorComplianceValid : ConformedBase
    {
    }
}
