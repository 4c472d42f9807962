/*
 * Holds a line of a customer payment, tying the payment to an AR invoice with the amount paid and
 * any discount or credit taken.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a CustomerPaymentLineItem in your source ERP.
    /// </summary>
    public class CustomerPaymentLineItem : ConformedBase
    {
        public int? CustomerPayment_Id { get; set; }
        public int? ArInvoice_Id { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public decimal? Amount { get; set; }
        public decimal? DiscountTaken { get; set; }
        public decimal? CreditTaken { get; set; }
    }
}
