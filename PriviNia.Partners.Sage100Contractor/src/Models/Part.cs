/*
 * Inventory part entity with numbers, descriptions, units, costs, quantities, markup, billing
 * amount and file references. It declares no ForeignKey links, so DefaultLocation, CostCode and
 * LaborPartNum are bare values, and loading any related entity from them is left to other code.
 */
namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class Part : Sage100ContractorBase
    {
        public long PartNum { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
        public string BinNum { get; set; }
        public string AlphaPartNum { get; set; }
        public string MSDSNum { get; set; }
        public string Manufacturer { get; set; }
        public string ManufPartNum { get; set; }
        public string UserDef1 { get; set; }
        public string UserDef2 { get; set; }
        /// <summary>
        /// CostCode is a nullable decimal here, not the string used for cost codes in other
        /// entities, so comparing the two needs a conversion.
        /// </summary>
        public decimal? CostCode { get; set; }
        public int CostType { get; set; }
        public decimal? Task { get; set; }
        public long PartClass { get; set; }
        public int? DefaultLocation { get; set; }
        public decimal ReorderQuantity { get; set; }
        public decimal MinimumOrderQty { get; set; }
        public decimal PackageQuantity { get; set; }
        public decimal UnitWeight { get; set; }
        public decimal AverageCost { get; set; }
        public decimal DefaultCost { get; set; }
        public decimal Quantity { get; set; }
        public decimal BillingAmount { get; set; }
        public decimal QuantityonHand { get; set; }
        /// <summary>
        /// StockItem and SerializedItem, like ServiceEquipmentItem, RequiredfromInv and
        /// SubjecttoPST below, are ints rather than bools, and nothing here limits their values.
        /// </summary>
        public int StockItem { get; set; }
        public int SerializedItem { get; set; }
        public decimal MarkupPercent { get; set; }
        public long LaborPartNum { get; set; }
        public string Notes { get; set; }
        public string SpecFile { get; set; }
        public string ImageFile { get; set; }
        public int ServiceEquipmentItem { get; set; }
        /// <summary>
        /// OEMWarrantyDuration is a short, so values above 32767 do not fit.
        /// </summary>
        public short OEMWarrantyDuration { get; set; }
        public int RequiredfromInv { get; set; }
        public int SubjecttoPST { get; set; }
        public string InsertedByUser { get; set; }
        public string UpdatedByUser { get; set; }
    }
}
