/*
 * Holds a line of a credit memo, pointing to its memo and optionally to an AR invoice and a cost
 * code, with quantity, price, tax and amounts.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CreditMemoLineItem in your source ERP.
    /// </summary>
    public class CreditMemoLineItem : ConformedBase
    {
        public int? CreditMemo_Id { get; set; }
        public int? ArInvoice_Id { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public decimal? Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal? UnitPrice { get; set; }
        public bool? Taxable { get; set; }
        public decimal? LineTax { get; set; }
        public decimal? Amount { get; set; }
        public decimal? LineAmount { get; set; }
        /// <summary>
        /// Unlike the int? link columns, AccountId is kept as a string.
        /// </summary>
        public string AccountId { get; set; }
        public int? CostCode_Id { get; set; }
    }
}
