/*
 * Holds a customer row with contact, terms, status and credit data. Billing and shipping addresses
 * appear twice: as Address links (an id plus an object) and as flat text columns. This class does
 * not copy values between the two shapes. Trackings fills the ITrackingEnabled contract.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Customer in your source ERP.
    /// </summary>
    public class Customer : ConformedBase, ITrackingEnabled
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Fax { get; set; }
        public string Phone { get; set; }
        public string ContactName { get; set; }
        public string Email { get; set; }
        public string PaymentTerms { get; set; }
        /// <summary>
        /// These nullable *_Id columns follow the same naming as Organization_Id in ConformedBase;
        /// null means no address is linked.
        /// </summary>
        public int? BillingAddress_Id { get; set; }
        public int? ShippingAddress_Id { get; set; }
        public Address BillingAddress { get; set; }
        public Address ShippingAddress { get; set; }
        /// <summary>
        /// Stays null until something assigns a list, since the class creates none itself.
        /// </summary>
        public System.Collections.Generic.IList<Tracking> Trackings { get; set; }
        public string InternalName { get; set; }
        public string BillingAddress1 { get; set; }
        public string BillingAddress2 { get; set; }
        public string BillingCity { get; set; }
        public string BillingState { get; set; }
        public string BillingZip { get; set; }
        public string ShippingAddress1 { get; set; }
        public string ShippingAddress2 { get; set; }
        public string ShippingCity { get; set; }
        public string ShippingState { get; set; }
        public string ShippingZip { get; set; }
        public int? SalesRep_Id { get; set; }
        public string Notes { get; set; }
        public string DisplayName { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Nullable, so a missing credit limit stays distinct from a limit of 0.
        /// </summary>
        public decimal? CreditLimit { get; set; }
        public string BillingAddress3 { get; set; }
        public string ShippingAddress3 { get; set; }
        public string BillingContactEmail { get; set; }
        public string BillingCountry { get; set; }
        public string ShippingCountry { get; set; }
    }
}
