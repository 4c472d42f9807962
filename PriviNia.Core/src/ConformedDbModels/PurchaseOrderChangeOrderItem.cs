/*
 * Holds a change-order line tied to its change order and to the purchase order item it alters,
 * with cost code, cost type and pricing.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a PurchaseOrderChangeOrderItem in your source ERP.
    /// </summary>
    public class PurchaseOrderChangeOrderItem : ConformedBase
    {
        public int? CostCode_Id { get; set; }
        public int? CostType_Id { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public string Number { get; set; }
        public int? PurchaseOrderChangeOrder_Id { get; set; }
        public int? PurchaseOrderItem_Id { get; set; }
        public decimal? Total { get; set; }
        public decimal? UnitCost { get; set; }
        /// <summary>
        /// Singular here, while PurchaseOrderLineItem names its column UnitsOfMeasure.
        /// </summary>
        public string UnitOfMeasure { get; set; }
        public decimal? Units { get; set; }
    }
}
