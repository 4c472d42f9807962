namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorInsuranceCoverages in your source ERP.
    /// </summary>
    public class VendorInsuranceCoverages : ConformedBase
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
