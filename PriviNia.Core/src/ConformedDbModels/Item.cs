/*
 * Holds an item row: costs, prices and quantities, license and serial details, ownership and
 * purchase or lease dates. It also carries links to category, model, vendor, cost center,
 * department, location and assigned employee.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Item in your source ERP.
    /// </summary>
    public class Item : ConformedBase
    {
        public string Number { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// These costs, prices and quantities are non-nullable decimals, so an unset value reads as
        /// 0 and can't be told apart from a real zero. MeterLevel below is nullable and can be.
        /// </summary>
        public decimal StandardCost { get; set; }
        public decimal AverageCost { get; set; }
        public decimal StandardPrice { get; set; }
        public decimal CurrentCost { get; set; }
        public decimal QuantityOnHand { get; set; }
        public decimal QuantityBackOrdered { get; set; }
        public decimal QuantityAllocated { get; set; }
        public decimal QuantityOnBackOrder { get; set; }
        public decimal QuantityOnOrder { get; set; }
        public string LicenseState { get; set; }
        public string LicenseNumber { get; set; }
        public System.DateTime? LicenseExpiration { get; set; }
        public string SerialNumber { get; set; }
        public string OwnershipStatus { get; set; }
        public string Status { get; set; }
        public System.DateTime? DatePurchLeaseStart { get; set; }
        public System.DateTime? DateSoldLeaseEnd { get; set; }
        public int? Category_Id { get; set; }
        public int? Model_Id { get; set; }
        /// <summary>
        /// Both Model_Id and this object are kept; the class does not keep them in sync.
        /// </summary>
        public Model Model { get; set; }
        public int? EmployeeAssignedTo_Id { get; set; }
        public int? Vendor_Id { get; set; }
        public int? CostCenter_Id { get; set; }
        public string Name { get; set; }
        public decimal? MeterLevel { get; set; }
    
        public int? Department_Id { get; set; }
        public int? Location_Id { get; set; }
    }
}
