/*
 * Holds one vPMPOCO change order, with the keys that tie it to its purchase order and job in the
 * service database.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// One project purchase order change order from vPMPOCO, linked to its job and purchase order
    /// (PMPurchaseOrderItem links its items here).
    /// </summary>
    public class PMPurchaseOrderChangeOrder : ViewpointBaseWithCompany
    {
        public string ProjectNumber { get; set; }
        /// <summary>
        /// The attribute names ProjectNumber as the source of this value.
        /// </summary>
        [ViewpointTrimCode(nameof(ProjectNumber))]
        public string CleanProjectNumber { get; set; }
        public int PurchaseOrderChangeOrderCode { get; set; }
        public string Description { get; set; }
        public DateTime? Date { get; set; }
        public string Status { get; set; }
        public int PurchaseOrderCompany { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public bool ReadyForAcctg { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// NotMapped keeps this key out of the stored columns; like PurchaseOrderSdbId it is
        /// nullable, so a change order can lack a purchase order.
        /// </summary>
        [NotMapped, ViewpointWeakForeignEntity(typeof(PurchaseOrder))]
        public int? PurchaseOrderKeyId { get; set; }
        public int? PurchaseOrderSdbId { get; set; }
        [ForeignKey(nameof(PurchaseOrderSdbId))]
        public PurchaseOrder PurchaseOrder { get; set; }
        /// <summary>
        /// The job keys are non-nullable ints, so each change order needs a job.
        /// </summary>
        [NotMapped, ViewpointWeakForeignEntity(typeof(Job))]
        public int JobKeyId { get; set; }
        [ForeignKey(nameof(JobSdbId))]
        public Job Job { get; set; }
        public int JobSdbId { get; set; }
    }
}
