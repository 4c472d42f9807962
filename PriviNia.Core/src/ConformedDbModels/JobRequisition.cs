/*
 * Holds a job requisition row. Job, phase, item, account, location and department are carried as
 * text codes rather than the int? links other rows use, with quantities and cost beside them.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a JobRequisition in your source ERP.
    /// </summary>
    public class JobRequisition : ConformedBase
    {
    
        public string BatchCode { get; set; }
        public decimal? Cost { get; set; }
        public string CostType { get; set; }
        public string Department { get; set; }
        public string FromLocation { get; set; }
        public string GlAccount { get; set; }
        public string ItemCategory { get; set; }
        public string ItemCode { get; set; }
        public string JobNumber { get; set; }
        public string Location { get; set; }
        public decimal? MarkupPercent { get; set; }
        public string PhaseCode { get; set; }
        public string Reason { get; set; }
        public System.DateTime? ShippingDate { get; set; }
        /// <summary>
        /// ShippingQuantity and TransactionQuantity are separate values; neither is derived from
        /// the other here.
        /// </summary>
        public decimal? ShippingQuantity { get; set; }
        public string SpecialInstructions { get; set; }
        public string Status { get; set; }
        public System.DateTime? TransactionDate { get; set; }
        public decimal? TransactionQuantity { get; set; }
    }
}
