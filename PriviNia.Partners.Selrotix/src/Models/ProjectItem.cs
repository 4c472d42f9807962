/*
 * Holds one job cost item: job, phase group and phase codes, cost type, unit of measure, an active
 * flag, original hours, units and cost, and an optional interface date.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ProjectItem : ViewpointRecordBase
    {
        /// <summary>
        /// Job
        /// </summary>
        public string Job { get; set;}
        /// <summary>
        /// The attribute names Job as its source, so the raw code is kept next to a cleaned copy;
        /// CleanPhase below follows the same pattern.
        /// </summary>
        [ViewpointTrimCode("Job")]
        public string CleanJob { get; set; }
        /// <summary>
        /// Phase Group
        /// </summary>
        public int PhaseGroup { get; set; }
        public string Phase { get; set; }
        [ViewpointTrimCode("Phase")]
        public string CleanPhase { get; set; }
        public int CostType { get; set; }
        public string UM { get; set; }
        public bool Active { get; set; }
        public decimal OrigHours { get; set; }
        public decimal OrigUnits { get; set; }
        public decimal OrigCost { get; set; }
        public DateTime? InterfaceDate { get; set; }
    }
}
