/*
 * Represents a subcontract change-order header, identified by change order number, subcontract
 * number and company. It owns the SubcontractChangeOrder rows in ChangeOrderLines through their
 * header foreign key and links to its job and subcontract.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;


namespace PriviNia.Partners.Selrotix.Models
{
    public class SubcontractChangeOrderHeader : ViewpointRecordBaseNoKeyId
    {
        /// <summary>
        /// The three identifying properties take positions 2, 3 and 4 of the composite index
        /// IX_VPRecordConstraint. MaxLength(250) bounds SubcontractNumber so that it can serve as a
        /// key column of that index.
        /// </summary>
        [UniqueIdentifier, Index("IX_VPRecordConstraint", 2)]
        public int? ChangeOrderNumber { get; set; }

        [UniqueIdentifier]
        [MaxLength(250), Index("IX_VPRecordConstraint", 3)]
        public string SubcontractNumber { get; set; }
        [UniqueIdentifier, Index("IX_VPRecordConstraint", 4)]
        public int Company { get; set; }
        public string Title { get; set; }
        public decimal? TotalOfLines { get; set; }
        public DateTime? PostedDate { get; set; }
        [ViewpointWeakForeignEntity(typeof(Job))]
        public int? JobKeyId { get; set; }
        /// <summary>
        /// Unlike JobKeyId, this is non-nullable, which makes the Job relation required.
        /// </summary>
        public int JobSdbId { get; set; }
        [ForeignKey(nameof(JobSdbId))]
        public Job Job { get; set; }
        public int? SubcontractKeyId { get; set; }
        [ForeignKey(nameof(SubcontractSdbId))]
        public Subcontract Subcontract { get; set; }
        public int? SubcontractSdbId { get; set; }
        public virtual ICollection<SubcontractChangeOrder> ChangeOrderLines { get; set; }
    }
}
