/*
 * Describes an approved change-order header read from bJCOH and stored through Entity Framework
 * data annotations. SqlQuery returns the text of a select whose column aliases match the property
 * names. Each row is joined to its job (bJCJM) and its contract (bJCCM) in the same company to
 * pick up their KeyID values. Those keys land in the NotMapped KeyId properties, while the stored
 * links are the required JobSdbId and ContractSdbId foreign keys.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ContractChangeOrder:ViewpointBaseWithCompany
    {
        [MaxLength(10)]
        public string JobCode { get; set; }
        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }
        public int JobSdbId { get; set; }
        /// <summary>
        /// NotMapped keeps this property out of the table; it carries the bJCJM KeyID from
        /// SqlQuery, and the attribute names Job as the entity it refers to.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public Int32? JobKeyId { get; set; }
        [MaxLength(10)]
        public string ApprovedChangeOrderNumber { get; set; }
        public int? ApprovedChangeOrderSequence { get; set; }
        [MaxLength(10)]
        public string ContractCode { get; set; }
        [ForeignKey("ContractSdbId")]
        public virtual MasterContract MasterContract { get; set; }
        public int ContractSdbId { get; set; }
        [ViewpointWeakForeignEntity(typeof(MasterContract))]
        [NotMapped]
        public Int32? ContractKeyId { get; set; }
        [MaxLength(60)]
        public string Description { get; set; }
        [MaxLength(30)]
        public string ApprovedBy { get; set; }
        public DateTime ApprovalDate { get; set; }
        public Int32? ChangeDays { get; set; }
        public DateTime? NewCmplDate { get; set; }
        [MaxLength(20)]
        public string BillGroup { get; set; }
        public string Notes { get; set; }
        [MaxLength(1)]
        public string IntExt { get; set; }
        public string UniqueAttchId { get; set; }


        /// <summary>
        /// Lines of this header; this is the inverse side of
        /// ContractChangeOrderItem.ContractChangeOrder, whose foreign key is
        /// ContractChangeOrderSdbId.
        /// </summary>
        public virtual ICollection<ContractChangeOrderItem> ContractChangeOrderItems { get; set; }
        public static string SqlQuery
        {
            get
            {
                // Both joins are inner and also match on company, so a header is returned only
                // when its job and its contract exist in the same company. For example, a header
                // in company 1 whose contract exists only under company 2 returns nothing. The
                // caller must bind @Companies.
                return @"SELECT 
        coh.[JCCo] Company
      ,coh.[Job] JobCode
      ,coh.[ACO] ApprovedChangeOrderNumber
      ,coh.[ACOSequence] ApprovedChangeOrderSequence
      ,coh.[Contract] ContractCode
      ,coh.[Description] Description
      ,coh.[ApprovedBy] ApprovedBy
      ,coh.[ApprovalDate] ApprovalDate
      ,coh.[ChangeDays] ChangeDays
      ,coh.[NewCmplDate] NewCmplDate
      ,coh.[BillGroup] BillGroup
      ,coh.[Notes] Notes
      ,coh.[IntExt] IntExt
      ,coh.[UniqueAttchID] UniqueAttchId
      ,coh.[KeyID] KeyId
      ,cm.KeyID ContractKeyId
      ,jm.KeyID JobKeyId
  FROM [bJCOH] coh
    INNER JOIN bJCJM jm on jm.Job = coh.Job AND jm.JCCo = coh.JCCo
    INNER JOIN bJCCM cm on cm.Contract = coh.Contract AND cm.JCCo = coh.JCCo
WHERE coh.JCCo IN @Companies";
            }
        }
    }
}
