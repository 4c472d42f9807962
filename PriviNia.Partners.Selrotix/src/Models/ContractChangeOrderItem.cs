/*
 * Describes one line of an approved change order, read from bJCOI with SqlQuery and stored with
 * Entity Framework annotations. Each line links to four parents through required int foreign keys:
 * its job, its change-order header, its master contract and its contract item. The query joins
 * each parent table on the same company and copies the parents' KeyID values into NotMapped KeyId
 * properties, so those keys come back with the row but are never stored. Estimate changes hang off
 * a line through EstimateChanges.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ContractChangeOrderItem : ViewpointBaseWithCompany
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
        /// <summary>
        /// This holds the KeyID of the bJCOH header that was matched on ACO, job and company in
        /// SqlQuery. It is used only to resolve ContractChangeOrderSdbId.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(ContractChangeOrder))]
        [NotMapped]
        public Int32? ContractChangeOrderKeyId { get; set; }
        [MaxLength(10)]
        public string ApprovedChangeOrderItemNumber { get; set; }
        [MaxLength(10)]
        public string ContractCode { get; set; }
        [ForeignKey("ContractSdbId")]
        public virtual MasterContract MasterContract { get; set; }
        public int ContractSdbId { get; set; }
        [ViewpointWeakForeignEntity(typeof(MasterContract))]
        [NotMapped]
        public Int32? ContractKeyId { get; set; }
        [MaxLength(16)]
        public string ContractItemCode { get; set; }
        [ForeignKey("ContractItemSdbId")]
        public virtual ContractItem ContractItem { get; set; }
        public int ContractItemSdbId { get; set; }
        /// <summary>
        /// Filled from the bJCCI row matched on contract, item and company together, so two lines
        /// with the same item code under different contracts get different keys.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(ContractItem))]
        [NotMapped]
        public Int32? ContractItemKeyId { get; set; }
        [MaxLength(60)]
        public string Description { get; set; }
        public DateTime ApprovedMonth { get; set; }
        /// <summary>
        /// ContractAmount is copied from ContractAmt as stored; the query does not recompute it
        /// from ContractUnits times ContUnitPrice.
        /// </summary>
        public decimal ContractUnits { get; set; }
        public decimal ContUnitPrice { get; set; }
        public decimal ContractAmount { get; set; }
        [MaxLength(20)]
        public string BillGroup { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Declared as int here, while the header declares its ChangeDays as Int32?.
        /// </summary>
        public int ChangeDays { get; set; }
        public string UniqueAttchId { get; set; }
        /// <summary>
        /// Estimate lines whose ContractChangeOrderItemSdbId points at this line.
        /// </summary>
        public virtual ICollection<EstimateChange> EstimateChanges { get; set; }
        /// <summary>
        /// The header join uses ACO, job and company, so an ACO number shared by two jobs
        /// matches only the header of the item's own job.
        /// </summary>
        public static string SqlQuery
        {
            get
            {
                // All five joins are inner and each one includes company. A line is returned only
                // when its header, job, contract and contract item all exist; for example, an item
                // with no bJCCI row for its contract and company is dropped. coi.KeyID is the
                // line's own key, selected as KeyId, while the other four KeyIDs feed the KeyId
                // properties above. The caller must bind @Companies.
                return @"SELECT 
        coi.[JCCo] Company
      ,coi.[Job]  JobCode
      ,coi.[ACO] ApprovedChangeOrderNumber
      ,coi.[ACOItem] ApprovedChangeOrderItemNumber
      ,coi.[Contract] ContractCode
      ,coi.[Item] ContractItemCode
      ,coi.[Description] Description
      ,coi.[ApprovedMonth] ApprovedMonth
      ,coi.[ContractUnits] ContractUnits
      ,coi.[ContUnitPrice] ContUnitPrice
      ,coi.[ContractAmt] ContractAmount
      ,coi.[BillGroup] BillGroup
      ,coi.[Notes] Notes
      ,coi.[ChangeDays] ChangeDays
      ,coi.[UniqueAttchID] UniqueAttchId
      ,coi.[KeyID] KeyId
      ,cm.KeyID ContractKeyId
      ,jm.KeyID JobKeyId
      ,ci.KeyID ContractItemKeyId
,coh.KeyID ContractChangeOrderKeyId
        FROM [bJCOI] coi
    INNER JOIN bJCOH coh ON coh.ACO = coi.ACO AND coi.JCCo = coh.JCCo AND coh.Job = coi.Job
    INNER JOIN bJCJM jm on jm.Job = coi.Job AND jm.JCCo = coi.JCCo
    INNER JOIN bJCCM cm on cm.Contract = coi.Contract AND cm.JCCo = coi.JCCo
    INNER JOIN bJCCI ci on ci.Contract = coi.Contract AND ci.JCCo = coi.JCCo AND ci.Item = coi.Item
WHERE coi.JCCo IN @Companies";
            }
        }

    }
}
