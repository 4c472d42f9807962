using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre.Models.Insurance
{
    /// <summary>
    /// Links a commitment to a vendor insurance policy and holds the line and compliance text for
    /// that commitment.
    /// </summary>
    public class SubcontractVendorInsurancePolicy : Sage300CreBase
    {
        /// <summary>
        /// Foreign Key CommitmentSdbId references JcmMasterCommitmentTm SdbId
        /// </summary>
        [ForeignKey("CommitmentSdbId")]
        public JcmMasterCommitmentTm Commitment { get; set; }

        /// <summary>
        /// The Foreign Key associated with the Commitment.SdbId
        /// </summary>
        public int CommitmentSdbId { get; set; }

        /// <summary>
        /// Foreign Key VendorInsurancePolicySdbId references VendorInsurancePolicy
        /// </summary>
        [ForeignKey("VendorInsurancePolicySdbId")]
        public VendorInsurancePolicy VendorInsurancePolicy { get; set; }

        /// <summary>
        /// The Foreign Key associated with the VendorInsurancePolicy.SdbId
        /// </summary>
        public int? VendorInsurancePolicySdbId { get; set; }

        /// <summary>
        /// These match the fields of the same names on VendorInsurancePolicy, but they are stored
        /// separately, so one commitment can hold values different from the policy's own.
        /// </summary>
        public string PolicyLine { get; set; }

        public string PolicyLineCompliance { get; set; }
    }
}
