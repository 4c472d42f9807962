/*
 * Maps one received line of a purchase order pack list. It is keyed by company, PO number, receipt
 * number and sequence, which adds one part to the three-part key of PO_PACK_LIST_HEADER_MC.
 */
using PriviNia.Core.RecordProcessor;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PO_PACK_LIST_DETAIL_MC
    {
        [Key]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [Key]
        [StringLength(10)]
        [UniqueIdentifier]
        public string PO_Number { get; set; }

        [Key]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Receipt_Number { get; set; }

        [Key]
        [StringLength(14)]
        [UniqueIdentifier]
        public string Sequence { get; set; }

        /// <summary>
        /// Quantity_Received and Accrued_Cost carry Precision(12, 2) for two decimal places, while
        /// Exchange_Rate below uses Precision(10, 6) to keep six.
        /// </summary>
        [Required]
        [Precision(12, 2)]
        public Decimal Quantity_Received { get; set; }

        [Required]
        [Precision(12, 2)]
        public Decimal Accrued_Cost { get; set; }

        [Required]
        [Precision(10, 6)]
        public Decimal Exchange_Rate { get; set; }
    }
}
