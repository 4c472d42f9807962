using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre.Models.Insurance
{
    /// <summary>
    /// Coverage entry that can belong to a coverage set. It holds both a set number string and an
    /// optional set key.
    /// </summary>
    public class VendorInsuranceCoverage : Sage300CreBase
    {
        /// <summary>
        /// Stored apart from the set key and not kept in sync with
        /// VendorInsuranceCoverageSet.Number.
        /// </summary>
        public string VendorInsuranceCoverageSetNumber { get; set; }

        /// <summary>
        /// Foreign Key VendorInsuranceCoverageSetSdbId references VendorInsuranceCoverageSet SdbId
        /// </summary>
        [ForeignKey("VendorInsuranceCoverageSetSdbId")]
        public VendorInsuranceCoverageSet VendorInsuranceCoverageSet { get; set; }

        /// <summary>
        /// The Foreign Key associated with the VendorInsuranceCoverageSet.SdbId
        /// </summary>
        public int? VendorInsuranceCoverageSetSdbId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Number { get; set; }
    }
}
