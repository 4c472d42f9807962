namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorComplianceSets in your source ERP.
    /// </summary>
    public class VendorComplianceSets : ConformedBase
    {
        public string Description { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
    }
}
