/*
 * Holds a purchase order header with status, dates, approval and compliance group, linked to a
 * vendor, a project and a Sage100JobPhase.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a PurchaseOrder in your source ERP.
    /// </summary>
    public class PurchaseOrder : ConformedBase
    {
        public string Number { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Status { get; set; }
        public System.DateTime? OrderDate { get; set; }
        public System.DateTime? ExpectedDate { get; set; }
        public int? Vendor_Id { get; set; }
        public int? Project_Id { get; set; }
        public int? Sage100JobPhase_Id { get; set; }
        /// <summary>
        /// bool?, so approval can be true, false or unknown (null).
        /// </summary>
        public bool? Approved { get; set; }
        public System.DateTime? PostingDate { get; set; }
        public string ComplianceGroup { get; set; }
    }
}
