/*
 * Payment to a vendor, with its method as a nested enum and keys to the vendor and a
 * chart-of-accounts entry.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorPayment in your source ERP.
    /// </summary>
    public class VendorPayment : ConformedBase
    {
        public enum VendorPaymentType
        {
            Check,
            CreditCard,
            ElectronicFundsTransfer,
            Other
        }

        /// <summary>
        /// Nullable, so an unknown method stays null instead of defaulting to Check, the enum's
        /// zero value.
        /// </summary>
        public VendorPaymentType? PaymentType { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public string Note { get; set; }
        public System.DateTime? PaymentDate { get; set; }
        public decimal? Amount { get; set; }
        public int? Vendor_Id { get; set; }
        public int? ChartOfAccount_Id { get; set; }
    }
}
