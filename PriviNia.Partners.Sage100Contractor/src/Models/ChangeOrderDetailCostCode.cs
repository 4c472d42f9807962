/*
 * Cost code entity for change order detail lines, adding a ChangeOrderStatus to the job cost code
 * fields. JobId is a separate required int; the stored job link is the optional Job_ServiceDbId,
 * named as Job's key.
 */
using PriviNia.Core.Contracts;
using System.ComponentModel.DataAnnotations.Schema;
using System.Dynamic;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class ChangeOrderDetailCostCode : Sage100ContractorBase
    {
        public int JobId { get; set; } 
        public string Code { get; set; }      
        public string Desc { get; set; }
        public string Unit { get; set; }
        public bool IsActive { get; set; }
        public string Phase { get; set; }
        public string CompCode1 { get; set; }
        public string CompCode2 { get; set; }
        public bool HasBudgetedLabor { get; set; }
        public ChangeOrderStatus ChangeOrderStatus { get; set; }

        [ForeignKey("Job")]
        public int? Job_ServiceDbId { get; set; }
        public Job Job { get; set; }
    }
}
