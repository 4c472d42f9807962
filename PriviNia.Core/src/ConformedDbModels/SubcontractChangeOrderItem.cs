/*
 * Line of a subcontract change order, linked back through SubcontractChangeOrder_Id and,
 * optionally, to a subcontract line through SubcontractItem_Id.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractChangeOrderItem in your source ERP.
    /// </summary>
    public class SubcontractChangeOrderItem : ConformedBase
    {
        public int? SubcontractChangeOrder_Id { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Amount, ApprovedChangeAmount, Quantity and UnitCost are each stored as given; nothing
        /// here computes one from the others.
        /// </summary>
        public decimal? Amount { get; set; }
        public decimal? OverheadPercentageRate { get; set; }
        public decimal? ProfitPercentageRate { get; set; }
        public int? CostCode_Id { get; set; }
        public int? CostType_Id { get; set; }
        public decimal? ApprovedChangeAmount { get; set; }
        public string Number { get; set; }
        public decimal? Quantity { get; set; }
        public int? SubcontractItem_Id { get; set; }
        public decimal? UnitCost { get; set; }
        public string UnitOfMeasure { get; set; }
    }
}
