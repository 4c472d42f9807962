/*
 * Holds a credit memo header: number, customer link, date and amounts, added to the ConformedBase
 * columns.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CreditMemo in your source ERP.
    /// </summary>
    public class CreditMemo : ConformedBase
    {
        public string Number { get; set; }
        public int? Customer_Id { get; set; }
        public string Description { get; set; }
        public string Note { get; set; }
        public System.DateTime? CreditMemoDate { get; set; }
        /// <summary>
        /// TotalAmount, SubTotalAmount and TotalTax are stored separately; this class does not add
        /// them up.
        /// </summary>
        public decimal? TotalAmount { get; set; }
        public decimal? SubTotalAmount { get; set; }
        public decimal? TotalTax { get; set; }
    }
}
