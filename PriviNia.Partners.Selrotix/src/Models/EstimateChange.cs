/*
 * Describes one estimate line of an approved change-order item, read from bJCOD with its phase,
 * cost type, units, hours and cost. Each line links to its job, header, item, job phase and cost
 * type through required int Sdb foreign keys. SqlQuery supplies the matching KeyID values from the
 * joined tables in the NotMapped KeyId properties. The header and item are found by ACO, ACO item,
 * job and company.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class EstimateChange : ViewpointBaseWithCompany
    {
        [MaxLength(10)]
        public string JobCode { get; set; }
        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }
        public int JobSdbId { get; set; }
        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public Int32? JobKeyId { get; set; }
        [MaxLength(10)]
        public string ApprovedChangeOrderNumber { get; set; }
        [ForeignKey("ContractChangeOrderSdbId")]
        public virtual ContractChangeOrder ContractChangeOrder { get; set; }
        public int ContractChangeOrderSdbId { get; set; }
        [ViewpointWeakForeignEntity(typeof(ContractChangeOrder))]
        [NotMapped]
        public Int32? ContractChangeOrderKeyId { get; set; }
        [MaxLength(10)]
        public string ApprovedChangeOrderItemNumber { get; set; }
        [ForeignKey("ContractChangeOrderItemSdbId")]
        public virtual ContractChangeOrderItem ContractChangeOrderItem { get; set; }
        public int ContractChangeOrderItemSdbId { get; set; }
        /// <summary>
        /// Filled from the bJCOI row matched on ACO, ACO item, job and company, so an item number
        /// repeated under another ACO or job maps to a different key.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(ContractChangeOrderItem))]
        [NotMapped]
        public Int32? ContractChangeOrderItemKeyId { get; set; }
        /// <summary>
        /// PhaseGroup serves two joins. With job, company and PhaseCode it picks the bJCJP phase,
        /// and with CostTypeReference it picks the bJCCT cost type.
        /// </summary>
        public int PhaseGroup { get; set; }
        [MaxLength(20)]
        public string PhaseCode { get; set; }
        [ForeignKey("JobPhaseSdbId")]
        public virtual JobPhase JobPhase { get; set; }
        public int JobPhaseSdbId { get; set; }
        /// <summary>
        /// bJCJP is matched on job, company, phase group and phase, so the same phase code on two
        /// jobs gives two different keys.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(JobPhase))]
        [NotMapped]
        public Int32? JobPhaseKeyId { get; set; }
        /// <summary>
        /// The raw cost type number from cod.CostType; CostTypeSdbId, not this value, is the stored
        /// link to CostType.
        /// </summary>
        public int CostTypeReference { get; set; }
        [ForeignKey("CostTypeSdbId")]
        public virtual CostType CostType { get; set; }
        public int CostTypeSdbId { get; set; }
        /// <summary>
        /// This attribute names CostType as the entity, matching the key from the bJCCT join.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(CostType))]
        [NotMapped]
        public Int32? CostTypeKeyId { get; set; }
        public DateTime MonthAdded { get; set; }
        [MaxLength(3)]
        public string UnitOfMeasure { get; set; }
        /// <summary>
        /// UnitCost, EstHours, EstUnits and EstCost are selected as stored; no product or total is
        /// computed here.
        /// </summary>
        public decimal UnitCost { get; set; }
        public decimal EstHours { get; set; }
        public decimal EstUnits { get; set; }
        public decimal EstCost { get; set; }
        public string UniqueAttchId { get; set; }


        /// <summary>
        /// All six joins are inner, so a line is dropped if any related row is missing. The header
        /// and item joins also match on Job. The FROM
        /// table is qualified with a fixed database name, while the joined tables use the
        /// connection's current database.
        /// </summary>
        public static string SqlQuery
        {
            get
            {
                // The bJCCT join compares only phase group and cost type, with no company term. As
                // a result, lines in any company selected by @Companies that share a phase group
                // and cost type get the same CostTypeKeyId. The caller must bind @Companies.
                return @"SELECT 
        cod.[JCCo] Company
      ,cod.[Job] JobCode
      ,cod.[ACO] ApprovedChangeOrderNumber
      ,cod.[ACOItem] ApprovedChangeOrderItemNumber
      ,cod.[PhaseGroup] PhaseGroup
      ,cod.[Phase] PhaseCode
      ,cod.[CostType] CostTypeReference
      ,cod.[MonthAdded] MonthAdded
      ,cod.[UM] UnitOfMeasure
      ,cod.[UnitCost] UnitCost
      ,cod.[EstHours] EstHours
      ,cod.[EstUnits] EstUnits
      ,cod.[EstCost] EstCost
      ,cod.[UniqueAttchID] UniqueAttchId
      ,cod.[KeyID] KeyId
      ,jm.KeyID JobKeyId
,coh.KeyID ContractChangeOrderKeyId,
coi.KeyID ContractChangeOrderItemKeyId,
ct.KeyID CostTypeKeyId,
jp.KeyID JobPhaseKeyId
  FROM [Viewpoint].[dbo].[bJCOD] cod
    INNER JOIN bJCOH coh ON coh.ACO = cod.ACO AND coh.JCCo = cod.JCCo AND coh.Job = cod.Job
    INNER JOIN bJCOI coi ON coi.ACO = cod.ACO AND coi.JCCo = cod.JCCo AND coi.Job = cod.Job AND coi.ACOItem = cod.ACOItem
    INNER JOIN bJCJM jm on jm.Job = cod.Job AND jm.JCCo = cod.JCCo
    INNER JOIN bJCJP jp on jp.Job = cod.Job AND jp.JCCo = cod.JCCo AND jp.PhaseGroup = cod.PhaseGroup AND jp.Phase = cod.Phase
    INNER JOIN bJCCT ct on ct.PhaseGroup = cod.PhaseGroup AND ct.CostType = cod.CostType
    WHERE cod.JCCo IN @Companies";
            }
        }
    }
}
