namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorInsuranceCoverageSets in your source ERP.
    /// </summary>
    public class VendorInsuranceCoverageSets : ConformedBase
    {
    }
}
