/*
 * Conformed change order on a subcontract, pointing to its subcontract, project and job phase only
 * through nullable int keys.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a SubcontractChangeOrder in your source ERP.
    /// </summary>
    public class SubcontractChangeOrder : ConformedBase
    {
        public string Number { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Reason { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Three separate nullable dates; nothing here checks them against each other.
        /// </summary>
        public System.DateTime? ChangeOrderDate { get; set; }
        public System.DateTime? InvoicedDate { get; set; }
        public System.DateTime? ApprovalDate { get; set; }
        public int? Project_Id { get; set; }
        public int? Sage100JobPhase_Id { get; set; }
        public int? Subcontract_Id { get; set; }
        public System.DateTime? PostingDate { get; set; }
        /// <summary>
        /// Total is stored as given; this class does not sum it from the change order's items.
        /// </summary>
        public decimal? Total { get; set; }
    }
}
