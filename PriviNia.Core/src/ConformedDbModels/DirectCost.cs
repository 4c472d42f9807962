using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a DirectCost in your source ERP.
    /// </summary>
    public class DirectCost : ConformedBase
    {

        /// <summary>
        /// A description of the <see cref="DirectCost"/>.
        /// </summary>
        public string Description { get; set; }


        /// <summary>
        /// The <see cref="DirectCost"/> date.
        /// </summary>
        public DateTime? DirectCostDate { get; set; }


        /// <summary>
        /// The InvoiceNumber <see cref="DirectCost"/>.
        /// </summary>
        public string InvoiceNumber { get; set; }


        /// <summary>
        /// The PaymentDate <see cref="DirectCost"/>.
        /// </summary>
        public DateTime? PaymentDate { get; set; }


        /// <summary>
        /// The ReceivedDate <see cref="DirectCost"/>.
        /// </summary>
        public DateTime? ReceivedDate { get; set; }


        /// <summary>
        /// The Terms <see cref="DirectCost"/>.
        /// </summary>
        public string Terms { get; set; }


        /// <summary>
        /// Id of the <see cref="Vendor"/> of the <see cref="DirectCost"/>.
        /// </summary>
        public int? Vendor_Id { get; set; }

        /// <summary>
        /// The <see cref="Vendor"/> associated with the <see cref="DirectCost"/>.
        /// </summary>
        [ForeignKey("Vendor_Id")]
        public Vendor Vendor { get; set; }


        /// <summary>
        /// The type of the <see cref="DirectCost"/>.
        /// </summary>
        public string DirectCostType { get; set; }

        /// <summary>
        /// The type of the <see cref="Project"/>.
        /// </summary>
        [ForeignKey("Project_Id")]
        public Project Project { get; set; }


        /// <summary>
        /// Id of the <see cref="Project"/> of the <see cref="DirectCost"/>.
        /// </summary>
        public int Project_Id { get; set; }

    }
}
