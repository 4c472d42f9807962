/*
 * Data shapes for a subcontract and its line items, mostly nullable so that absent values stay
 * null instead of taking defaults.
 */
using System;
using System.Collections.Generic;

namespace PriviNia.Core.UniApiModels
{
    public class Subcontract
    {
        public string Title { get; set; }

        public string SubcontractNumber { get; set; }

        public string Status { get; set; }

        public string Description { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Start and end dates are optional, and nothing here checks their order.
        /// </summary>
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public decimal? RetainagePercent { get; set; }

        public decimal? RetainageAmount { get; set; }

        public string Inclusions { get; set; }

        public string Exclusions { get; set; }

        public bool? Approved { get; set; }

        public int? VendorId { get; set; }

        public int? ProjectId { get; set; }

        public int? VendorInsuranceCoveragesId { get; set; }
        
        /// <summary>
        /// Line items of this subcontract, exchanged with the universal API.
        /// </summary>
        public ICollection<SubcontractLineItem> SubcontractLineItems { get; set; } = new List<SubcontractLineItem>();

    }
    /// <summary>
    /// One line of a subcontract. Unlike the purchase order line item, it links back only through
    /// SubContractId, with no reference to the parent object.
    /// </summary>
    public class SubcontractLineItem
    {
        public string Description { get; set; }

        public decimal? Quantity { get; set; }

        public decimal? UnitCost { get; set; }

        /// <summary>
        /// Amount is stored on its own beside Quantity and UnitCost; nothing here computes it from
        /// them.
        /// </summary>
        public decimal? Amount { get; set; }

        public string Notes { get; set; }

        public string UnitOfMeasure { get; set; }

        public int? SubContractId { get; set; }

        public int? CostCodeId { get; set; }

        public int? CostTypeId { get; set; }
    }
}
