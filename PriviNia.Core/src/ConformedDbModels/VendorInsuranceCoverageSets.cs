namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorInsuranceCoverageSets in your source ERP.
    /// </summary>
    public class VendorInsuranceCoverageSets : ConformedBase
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
