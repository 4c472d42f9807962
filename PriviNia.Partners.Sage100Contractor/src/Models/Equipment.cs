namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A piece of equipment; ObjectRef holds its equipment number.
    /// </summary>
    public class Equipment : Sage100ContractorBase, IObjectRef
    {
        public string ObjectRef { get; set; }

        public string Desc { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public string LicenseNumber { get; set; }
        public string PurchasedDate { get; set; }
        public string EquipmentStatus { get; set; }
        public string Memo { get; set; }
    }
}
