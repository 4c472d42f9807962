using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Viewpoint.Models
{
    /// <summary>
    /// A subset of viewpoint's APIL table with no constraints
    /// </summary>
    public class ViewpointApInvoiceLine
    {
        
        public string JobNumber { get; set; }
        public int JobCompany { get; set; }
        /// <summary>
        /// The viewpoint PhaseNumber
        /// </summary>
        public string PhaseNumber { get; set; }

        /// <summary>
        /// Null when the line has no phase group or cost type.
        /// </summary>
        public int? PhaseGroup { get; set; }
        public int? CostType { get; set; }
        public string Number { get; set; }

        public string Description { get; set; }
        /// <summary>
        /// Unit
        /// </summary>
        public String UnitOfMeasure { get; set; }
        public decimal QuantityShipped { get; set; }
        public decimal UnitPrice { get; set; }
        public string LineType { get; set; }
        public string ReviewerGroup { get; set; }
        public int PayType { get; set; }
        public int LineNumber { get; set; }
        public string GLAccount { get; set; }
        public decimal ExtendedPrice { get; set; }
        /// <summary>
        /// Unlike the other values, Id is not described as taken from the Viewpoint line.
        /// </summary>
        public Int32 Id { get; set; }
        public decimal MiscellaneousAmount { get; set; }
        public string WorkOrder { get; set; }
        /// <summary>
        /// viewpoint's Units is just QuantityOrderedUM * ConvertingFactor... We don't want to overwrite or confuse non-unit-shipped unit counts
        /// </summary>
        public decimal? Units { get; set; }

        /// <summary>
        /// We're going to expand on viewpoint's column a bit to also include misc & taxes
        /// </summary>
        public decimal TotalCost { get; set; }
    }
}
