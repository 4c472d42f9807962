/*
 * Describes one equipment usage record read from Viewpoint. It holds the revenue rate, dollars and
 * time units with their units of measure, the transaction and offset accounts, the revenue code
 * and the batch month. It links to its equipment, job, phase and job phase through virtual
 * navigation properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// Service Management Equipment Usage (EM Detail)
    /// </summary>
    public class EquipmentUsage : ViewpointRecordBase
    {
        public virtual Equipment Equipment { get; set; }
        public virtual Job Job { get; set; }
        public virtual Phase Phase { get; set; }
        public virtual JobPhase JobPhase { get; set; }
        /// <summary>
        /// Cost type is nullable, so a usage line can exist without one.
        /// </summary>
        public int? CostType { get; set; }
        public string UnitOfMeasure { get; set; }
        public string TimeUnitOfMeasure { get; set; }
        public decimal RevenueRate { get; set; }
        public decimal RevenueDollars { get; set; }
        public decimal RevenueTimeUnits { get; set; }
        public string TransactionAccount { get; set; }
        public string OffsetAccount { get; set; }
        public string RevenueCode { get; set; }
        public string Description { get; set; }
        public string PhaseCode { get; set; }
        public DateTime? BatchMonth { get; set; }
    }
}
