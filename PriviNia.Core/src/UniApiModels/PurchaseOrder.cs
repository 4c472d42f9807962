/*
 * Plain data shapes for a purchase order and its line items, with nullable fields for values that
 * may be absent and integer id fields for related records.
 */
using System;
using System.Collections.Generic;

namespace PriviNia.Core.UniApiModels
{
    public class PurchaseOrder
    {
        public bool? Approved { get; set; }

        public DateTime? OrderDate { get; set; }

        public DateTime? ExpectedDate { get; set; }

        public string Description { get; set; }

        public decimal? RetainagePercent { get; set; }

        public string Title { get; set; }

        public string Status { get; set; }

        public int VendorId { get; set; }

        public int JobId { get; set; }

        /// <summary>
        /// Initialized to an empty list, so a new order never has a null collection.
        /// </summary>
        public ICollection<PurchaseOrderLineItem> PurchaseOrderLineItems { get; set; } = new List<PurchaseOrderLineItem>();
    }

    public class PurchaseOrderLineItem
    {
        public string Description { get; set; }

        public int? CostCenterId { get; set; }

        public int? CostCodeId { get; set; }

        public int? ModelId { get; set; }

        public int? ItemId { get; set; }

        /// <summary>
        /// A line item carries both a back reference to its order and a nullable order id.
        /// </summary>
        public PurchaseOrder PurchaseOrder { get; set; }

        public int? PurchaseOrderId { get; set; }

        public decimal? Units { get; set; }

        public decimal? UnitCost { get; set; }

        public string UnitsOfMeasure { get; set; }

        public decimal Total { get; set; }

        public string PoliType { get; set; }

        public int? CostTypeId { get; set; }
    }
}
