using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre.Models.Insurance
{
    /// <summary>
    /// Insurance policy held by a vendor. Commitments reach it through
    /// SubcontractVendorInsurancePolicy rows.
    /// </summary>
    public class VendorInsurancePolicy : Sage300CreBase
    {
        /// <summary>
        /// Foreign Key VendorSdbId references Vendor SdbId
        /// </summary>
        [ForeignKey("VendorSdbId")]
        public ApmMasterVendorTm Vendor { get; set; }

        /// <summary>
        /// The Foreign Key associated with the Vendor.SdbId
        /// </summary>
        public int VendorSdbId { get; set; }

        public string PolicyNumber { get; set; }

        /// <summary>
        /// Foreign Key InsuranceCoverageSdbId references VendorInsuranceCoverage SdbID
        /// </summary>
        [ForeignKey("InsuranceCoverageSdbId")]
        public VendorInsuranceCoverage VendorInsuranceCoverage { get; set; }

        /// <summary>
        /// The Foreign Key associated with the VendorInsuranceCoverage.SdbId
        /// </summary>
        public int? InsuranceCoverageSdbId { get; set; }

        public string Provider { get; set; }

        public DateTime? EffectiveDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Stored separately from ExpirationDate and not computed from it here, so the two can
        /// disagree.
        /// </summary>
        public bool? Expired { get; set; }

        public decimal? Amount { get; set; }

        public string Notes { get; set; }

        #region Navigation Properties

        /// <summary>
        /// VendorInsurancePolicy HasMany SubcontractVendorInsurancePolicy
        /// </summary>
        public ICollection<SubcontractVendorInsurancePolicy> SubcontractVendorInsurancePolicies { get; set; }

        #endregion
        
        public string PolicyLine { get; set; }

        public string PolicyLineCompliance { get; set; }
    }
}
