namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorInsurancePolicies in your source ERP.
    /// </summary>
    public class VendorInsurancePolicies : ConformedBase
    {
    }
}
