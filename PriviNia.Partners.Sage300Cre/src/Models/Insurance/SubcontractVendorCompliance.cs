using PriviNia.Partners.Sage300Cre.Models.Timberline;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage300Cre.Models.Insurance
{
    /// <summary>
    /// Links a commitment to a vendor compliance entry.
    /// </summary>
    public class SubcontractVendorCompliance : Sage300CreBase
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
        /// Foreign Key VendorComplianceSdbId references VendorCompliance SdbId
        /// </summary>
        [ForeignKey("VendorComplianceSdbId")]
        public VendorCompliance VendorCompliance { get; set; }

        /// <summary>
        /// The Foreign Key associated with the VendorCompliance.SdbId
        /// </summary>
        public int? VendorComplianceSdbId { get; set; }
    }
}
