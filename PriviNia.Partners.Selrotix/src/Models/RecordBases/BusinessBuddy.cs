/*
 * Defines the contact and address fields shared by vendor-style records, on top of the
 * group-scoped record base; Vendor derives from it and fills these properties through column
 * aliases in its query.
 */
namespace PriviNia.Partners.Selrotix.Models.RecordBases
{
    /// <summary>
    /// A base contact record (combination class of bAPTP and bARTP) based on the bud - Business Buddy
    /// </summary>
    public abstract class BusinessBuddy : ViewpointBaseWithGroup
    {
        public int Code { get; set; }
        public string CodeToDownload { get; set; }
        public string Name { get; set; }
        public string ContactName { get; set; }
        /// <summary>
        /// Vendor.QueryString aliases columns to these exact names, underscore included, so
        /// renaming a property means changing the alias too; the query's Phone and Fax columns each
        /// feed both the billing and shipping properties.
        /// </summary>
        public string BillingAddress_Address1 { get; set; }
        public string BillingAddress_Address2 { get; set; }
        public string BillingAddress_City { get; set; }
        public string BillingAddress_State { get; set; }
        public string BillingAddress_ZipCode { get; set; }
        public string BillingAddress_Phone { get; set; }
        public string BillingAddress_Fax { get; set; }
        public string BillingAddress_Country { get; set; }
        public string ShippingAddress_Address1 { get; set; }
        public string ShippingAddress_Address2 { get; set; }
        public string ShippingAddress_City { get; set; }
        public string ShippingAddress_State { get; set; }
        public string ShippingAddress_ZipCode { get; set; }
        public string ShippingAddress_Phone { get; set; }
        public string ShippingAddress_Fax { get; set; }
        public string ShippingAddress_Country { get; set; }
        public string URL { get; set; }
        public string ContactEmail { get; set; }
        public string PaymentTerms { get; set; }
        public string TaxCode { get; set; }
        /// <summary>
        /// Filled from Y/N columns by CASE expressions in Vendor.QueryString: 'Y' gives true and
        /// any other value gives false.
        /// </summary>
        public bool IsTemporary { get; set; }
        public bool DontPurge { get; set; }
    }
}
