using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents PurchaseOrderChangeOrder in your source ERP.
    /// </summary>
    public class PurchaseOrderChangeOrder : ConformedBase
    {
        /// <summary>
        /// The title of the PurchaseOrderChangeOrder.
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// The Description of the PurchaseOrderChangeOrder.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// The Type of the PurchaseOrderChangeOrder.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// The status of the PurchaseOrderChangeOrder.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// The ChangeOrderDate of the PurchaseOrderChangeOrder.
        /// </summary>
        public DateTime? ChangeOrderDate { get; set; }
        /// <summary>
        /// The Total of the PurchaseOrderChangeOrder.
        /// </summary>
        public decimal? Total { get; set; }
        /// <summary>
        /// The Revision of the PurchaseOrderChangeOrder.
        /// </summary>
        public int? Revision { get; set; }
        /// <summary>
        /// The IsInvoiced of the PurchaseOrderChangeOrder.
        /// </summary>
        public bool? IsInvoiced { get; set; }
        /// <summary>
        /// The InvoicedDate of the PurchaseOrderChangeOrder.
        /// </summary>
        public DateTime? InvoicedDate { get; set; }
        /// <summary>
        /// The DueDate of the PurchaseOrderChangeOrder.
        /// </summary>
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// The IsPaid of the PurchaseOrderChangeOrder.
        /// </summary>
        public bool? IsPaid { get; set; }
        /// <summary>
        /// The PaidDate of the PurchaseOrderChangeOrder.
        /// </summary>
        public DateTime? PaidDate { get; set; }
        /// <summary>
        /// The Reason of the PurchaseOrderChangeOrder.
        /// </summary>
        public string Reason { get; set; }
        /// <summary>
        /// The ApprovalDate of the PurchaseOrderChangeOrder.
        /// </summary>
        public DateTime? ApprovalDate { get; set; }
        /// <summary>
        /// The PostingDate of the PurchaseOrderChangeOrder.
        /// </summary>
        public DateTime? PostingDate { get; set; }
        /// <summary>
        /// The Id of the Project of the PurchaseOrderChangeOrder.
        /// </summary>
        public int? Project_Id { get; set; }
        /// <summary>
        /// The Project associated with the PurchaseOrderChangeOrder.
        /// </summary>
        [ForeignKey("Project_Id")]
        public Project Project { get; set; }
        /// <summary>
        /// The Id of the PurchaseOrder of the PurchaseOrderChangeOrder.
        /// </summary>
        public int? PurchaseOrder_Id { get; set; }
        /// <summary>
        /// The PurchaseOrder associated with the PurchaseOrderChangeOrder.
        /// </summary>
        [ForeignKey("PurchaseOrder_Id")]
        public PurchaseOrder PurchaseOrder { get; set; }
        /// <summary>
        /// The Id of the Vendor of the PurchaseOrderChangeOrder.
        /// </summary>
        public int? Vendor_Id { get; set; }
        /// <summary>
        /// The Vendor associated with the PurchaseOrderChangeOrder.
        /// </summary>
        [ForeignKey("Vendor_Id")]
        public Vendor Vendor { get; set; }

        /// <summary>
        /// The items of the PurchaseOrderChangeOrder.
        /// </summary>
        public virtual ICollection<PurchaseOrderChangeOrderItem> Items { get; set;} = new List<PurchaseOrderChangeOrderItem>();
        public string Number { get; set; }
    }
}
