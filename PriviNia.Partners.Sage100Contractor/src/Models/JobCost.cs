/*
 * Job cost entry with description and amount. Job_Id is non-nullable, so every cost needs a job,
 * while the cost code and vendor keys are nullable; CostType is a plain int with no linked entity.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class JobCost : Sage100ContractorBase
    {
        public string Description { get; set; }
        public decimal Amount { get; set; }

        [ForeignKey("Job_Id")]
        public Job Job { get; set; }
        public int Job_Id { get; set; }

        [ForeignKey("CostCode_Id")]
        public CostCode CostCode { get; set; }
        public int? CostCode_Id { get; set; }

        public int CostType { get; set; }

        [ForeignKey("Vendor_Id")]
        public Vendor Vendor { get; set; }
        public int? Vendor_Id { get; set; }
    }
}
