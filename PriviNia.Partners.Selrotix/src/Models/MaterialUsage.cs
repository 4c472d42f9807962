/*
 * Describes one material transaction from the EM materials view: units at a unit cost in a unit of
 * measure, posted between a transaction account and an offset account, and tied to a material, a
 * job and an optional phase or job phase.
 */
using System;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// EM Materials View (vEMTransactions)
    /// </summary>
    public class MaterialUsage : ViewpointRecordBase
    {
        /// <summary>
        /// The material and job keys are non-nullable, so every usage needs both; the phase and job
        /// phase keys are nullable and may be left empty.
        /// </summary>
        public int MaterialId { get; set; }
        [ForeignKey("MaterialId")]
        public virtual Material Material { get; set; }
        public int JobId { get; set; }
        [ForeignKey("JobId")]
        public virtual Job Job { get; set; }
        public int? PhaseId { get; set; }
        [ForeignKey("PhaseId")]
        public virtual Phase Phase { get; set; }
        public int? JobPhaseId { get; set; }
        [ForeignKey("JobPhaseId")]
        public virtual JobPhase JobPhase { get; set; }
        public int CostType { get; set; }
        public decimal Units { get; set; }
        public decimal UnitCost { get; set; }
        public string UnitOfMeasure {get;set;}
        public string TransactionAccount { get; set; }
        public string OffsetAccount { get; set; }
        public string Description { get; set; }
        public string PhaseCode { get; set; }
        public DateTime? BatchMonth { get; set; }
    }
}
