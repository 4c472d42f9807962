namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractVendorInsurancePolicies in your source ERP.
    /// </summary>
    public class SubcontractVendorInsurancePolicies : ConformedBase
    {
    }
}
