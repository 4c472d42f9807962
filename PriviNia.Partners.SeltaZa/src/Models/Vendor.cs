/*
 * Holds a vendor's contact details, default GL account, payment terms, tax ID and status as plain
 * properties with no links to other records.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class Vendor : SeltaZaBase
    {
        public string VendorName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Phone { get; set; }
        public string ContactPhone { get; set; }
        public string ContactName { get; set; }
        public string VendorEmail { get; set; }
        public string DefaultGLAccount { get; set; }
        public string TermsCode { get; set; }
        /// <summary>
        /// TermsDays, TermsDiscDays and TermsDiscPercent are non-nullable decimals, so an unset
        /// value reads as 0 rather than missing.
        /// </summary>
        public decimal TermsDays { get; set; }
        public string TermsDiscCode { get; set; }
        public decimal TermsDiscDays { get; set; }
        public decimal TermsDiscPercent { get; set; }
        public string OurAccountNumber { get; set; }
        public string FedIdNumber { get; set; }
        public string Status { get; set; }
        public string HoldFlag { get; set; }
    }
}
