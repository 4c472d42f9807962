/*
 * Cost code entity for a job, holding code, description, unit, phase, two component codes, and
 * active and budgeted-labor flags. JobId is a required int kept apart from the optional
 * Job_ServiceDbId that links Job.
 */
using PriviNia.Core.Contracts;
using System.ComponentModel.DataAnnotations.Schema;
using System.Dynamic;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class JobCostCodes : Sage100ContractorBase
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

        [ForeignKey("Job")]
        public int? Job_ServiceDbId { get; set; }
        public Job Job { get; set; }
    }
}
