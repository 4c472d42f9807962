/*
 * Holds a line of a contract, linked by the nullable Contract_Id, with amount, quantity and unit
 * cost beside the ConformedBase columns.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ContractItem in your source ERP.
    /// </summary>
    public class ContractItem : ConformedBase
    {
        /// <summary>
        /// Stored as given; nothing here derives it from Quantity times UnitCost.
        /// </summary>
        public decimal? Amount { get; set; }
        public string BillType { get; set; }
        public long? ContractItemOrder { get; set; }
        public int? Contract_Id { get; set; }
        public string Description { get; set; }
        public string Number { get; set; }
        public decimal? Quantity { get; set; }
        public System.DateTime? StartDate { get; set; }
        public decimal? UnitCost { get; set; }
        public string UnitOfMeasure { get; set; }
    }
}
