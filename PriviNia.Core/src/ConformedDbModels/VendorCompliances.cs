namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorCompliances in your source ERP.
    /// </summary>
    public class VendorCompliances : ConformedBase
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Note { get; set; }
    }
}
