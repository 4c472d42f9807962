/*
 * Insurance policy of a vendor, keyed to the vendor and a coverage by nullable ints, with
 * effective and expiration dates and an amount.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorInsurancePolicies in your source ERP.
    /// </summary>
    public class VendorInsurancePolicies : ConformedBase
    {
        public int? Vendor_Id { get; set; }
        public int? InsuranceCoverage_Id { get; set; }
        public string Number { get; set; }
        public string PolicyNumber { get; set; }
        public string Provider { get; set; }
        public System.DateTime? EffectiveDate { get; set; }
        public System.DateTime? ExpirationDate { get; set; }
        /// <summary>
        /// Expired is stored, not computed from ExpirationDate, so the two can disagree.
        /// </summary>
        public bool? Expired { get; set; }
        public decimal? Amount { get; set; }
        public string Notes { get; set; }
        public string PolicyLine { get; set; }
        public string PolicyLineCompliance { get; set; }
    }
}
