using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A prime contract line of a change order; ParentChangeOrderRef holds the change order's Id,
    /// through which the upload processor fills SdbChangeOrderId.
    /// </summary>
    public class PrimeChangeDetail : Sage100ContractorBase
    {
        public int? LineNumber { get; set; }
        public string Description { get; set; }

        public decimal? EstimatedCost { get; set; }
        public decimal? OverheadPercentageRate { get; set; }
        public decimal? ProfitPercentageRate { get; set; }
        public decimal? ApprovedChangeAmount { get; set; }

        public string CostCode { get; set; }
        public int? CostType { get; set; }
        public string Notes { get; set; }

        [ForeignKey("SdbChangeOrderId")]
        public ChangeOrder ChangeOrder { get; set; }
        public int? SdbChangeOrderId { get; set; }

        public string ParentChangeOrderRef { get; set; }
    }
}
