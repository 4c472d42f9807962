namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ProjectVendor in your source ERP.
    /// </summary>
    public class ProjectVendor : ConformedBase
    {
        public int? Project_Id { get; set; }
        public int? Vendor_Id { get; set; }
    }
}
