/*
 * Line of a subcontract whose parent key is spelled SubContract_Id, so any code that matches
 * properties by name must use that exact casing.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractItem in your source ERP.
    /// </summary>
    public class SubcontractItem : ConformedBase
    {
        public int? SubContract_Id { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Amount is not derived from Quantity times UnitCost here.
        /// </summary>
        public decimal? Amount { get; set; }
        public int? CostCode_Id { get; set; }
        public int? CostType_Id { get; set; }
        public int? LineNumber { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? UnitCost { get; set; }
        public string UnitOfMeasure { get; set; }
    }
}
