/*
 * Holds a purchase order line with line number, cost code, cost type and account links, and
 * pricing.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a PurchaseOrderLineItem in your source ERP.
    /// </summary>
    public class PurchaseOrderLineItem : ConformedBase
    {
        public int? PurchaseOrder_Id { get; set; }
        public string Number { get; set; }
        public int? LineNumber { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public int? CostCode_Id { get; set; }
        public int? CostType_Id { get; set; }
        public int? ChartOfAccount_Id { get; set; }
        public decimal? Units { get; set; }
        public string UnitsOfMeasure { get; set; }
        public decimal? UnitCost { get; set; }
        /// <summary>
        /// Stored as given, not computed: 4 Units at a UnitCost of 25 suggests 100, but nothing
        /// here checks it.
        /// </summary>
        public decimal? Total { get; set; }
    }
}
