/*
 * Models a PO change-order header identified by change-order number, PO number and company. These
 * three are marked as unique identifiers and share one named composite index at positions 2 to 4.
 * It links to a required Job, an optional PurchaseOrder, and the change-order lines that point
 * back to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dapper.Contrib.Extensions;
using PriviNia.Core;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    public class PurchaseOrderChangeOrderHeader : ViewpointRecordBaseNoKeyId
    {
        [UniqueIdentifier]
        [Index("IX_VPRecordConstraint", 2)]
        public int? ChangeOrderNumber { get; set; }

        /// <summary>
        /// The 250-character limit lets this string be an index key column, which SQL Server does
        /// not allow for an unbounded string.
        /// </summary>
        [UniqueIdentifier]
        [MaxLength(250)]
        [Index("IX_VPRecordConstraint", 3)]
        public string PurchaseOrderNumber { get; set; }

        [UniqueIdentifier]
        [Index("IX_VPRecordConstraint", 4)]
        public int Company { get; set; }
        public string Title { get; set; }
        public decimal? TotalOfLines { get; set; }
        public DateTime? PostedDate { get; set; }
        public Int32 JobKeyId { get; set; }
        public int JobSdbId { get; set; }
        [ForeignKey(nameof(JobSdbId))]
        public Job Job { get; set; }
        public int? PurchaseOrderKeyId { get; set; }
        [ForeignKey(nameof(PurchaseOrderSdbId))]
        public PurchaseOrder PurchaseOrder { get; set; }
        public int? PurchaseOrderSdbId { get; set; }

        public virtual ICollection<PurchaseOrderChangeOrder> ChangeOrderLines { get; set; }
    }
}
