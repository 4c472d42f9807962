/*
 * Links a subcontract to a vendor insurance policy, copying policy fields such as number, line and
 * expiration date onto the link itself.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractVendorInsurancePolicies in your source ERP.
    /// </summary>
    public class SubcontractVendorInsurancePolicies : ConformedBase
    {
        /// <summary>
        /// ForeignKey ties the Subcontract navigation to the Subcontract_Id property, so EF uses
        /// that property for the link instead of adding a key by convention.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey("Subcontract_Id")]
        public Subcontract Subcontract { get; set; }
        public int? Subcontract_Id { get; set; }
        public int? VendorInsurancePolicies_Id { get; set; }
        public string Number { get; set; }
        public string PolicyLine { get; set; }
        public string PolicyLineCompliance { get; set; }
        public string PolicyNumber { get; set; }
        public System.DateTime? ExpirationDate { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsRequired { get; set; }
        public bool? IsAdditional { get; set; }
    }
}
