/*
 * Conformed subcontract record: plain nullable properties, with other records referred to only
 * through the int? _Id keys, since no navigation property is declared here.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Subcontract in your source ERP.
    /// </summary>
    public class Subcontract : ConformedBase
    {
        public string Number { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public System.DateTime? StartDate { get; set; }
        public System.DateTime? EndDate { get; set; }
        /// <summary>
        /// RetainageAmount and RetainagePercent are set independently; nothing in this class
        /// derives one from the other.
        /// </summary>
        public decimal? RetainageAmount { get; set; }
        public int? Vendor_Id { get; set; }
        public int? Project_Id { get; set; }
        public int? Sage100JobPhase_Id { get; set; }
        public string Notes { get; set; }
        public string Inclusions { get; set; }
        public string Exclusions { get; set; }
        /// <summary>
        /// Nullable, so an unknown approval state stays distinct from false.
        /// </summary>
        public bool? Approved { get; set; }
        public decimal? RetainagePercent { get; set; }
        public int? VendorInsuranceCoverages_Id { get; set; }
        public string ComplianceGroup { get; set; }
        public System.DateTime? PostingDate { get; set; }
    }
}
