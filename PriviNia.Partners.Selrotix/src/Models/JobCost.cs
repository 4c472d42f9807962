/*
 * Holds a job cost entry with no query of its own. Company, job, vendor and APRef together form
 * its unique identifier, and they take positions 2 to 5 of IX_VPRecordConstraint in that order.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class JobCost : ViewpointRecordBaseNoKeyId
    {
        [UniqueIdentifier]
        [Index("IX_VPRecordConstraint", 2)]
        public int Company { get; set; }
        [UniqueIdentifier]
        [Index("IX_VPRecordConstraint", 3)]
        [MaxLength(50)]
        public string JobCode { get; set; }
        [UniqueIdentifier]
        [Index("IX_VPRecordConstraint", 4)]
        [MaxLength(50)]
        public string VendorCode { get; set; }
        [UniqueIdentifier]
        [Index("IX_VPRecordConstraint", 5)]
        [MaxLength(50)]
        public string APRef { get; set; }
        public DateTime PostedDate { get; set; }
        public DateTime ActualDate { get; set; }
        public string Description { get; set; }
        public bool IsSubcontractorInvoice { get; set; }

        /// <summary>
        /// Vendor and Job are navigations resolved through the VendorSdbId and JobSdbId columns
        /// named in their ForeignKey attributes.
        /// </summary>
        [ForeignKey("VendorSdbId")]
        public virtual Vendor Vendor { get; set; }
        public int VendorSdbId { get; set; }

        public int JobSdbId { get; set; }

        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }
    }
}
