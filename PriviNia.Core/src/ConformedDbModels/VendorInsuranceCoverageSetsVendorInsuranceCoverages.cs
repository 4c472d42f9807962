namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorInsuranceCoverageSetsVendorInsuranceCoverages in your source ERP.
    /// </summary>
    public class VendorInsuranceCoverageSetsVendorInsuranceCoverages : ConformedBase
    {
        public VendorInsuranceCoverageSets VendorInsuranceCoverageSet { get; set; }
        public VendorInsuranceCoverages VendorInsuranceCoverage { get; set; }
    }
}
