namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractVendorCompliances in your source ERP.
    /// </summary>
    public class SubcontractVendorCompliances : ConformedBase
    {
        public Subcontract Subcontract { get; set; }
        public int? VendorCompliances_Id { get; set; }
        public string Number { get; set; }
        public int? Subcontract_Id { get; set; }
    }
}
