/*
 * Applies part of a vendor payment to an AP invoice, with the amount paid and any discount or
 * credit taken on that invoice.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorPaymentLineItem in your source ERP.
    /// </summary>
    public class VendorPaymentLineItem : ConformedBase
    {
        public int? VendorPayment_Id { get; set; }
        public int? ApInvoice_Id { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public decimal? Amount { get; set; }
        public decimal? DiscountTaken { get; set; }
        public decimal? CreditTaken { get; set; }
    }
}
