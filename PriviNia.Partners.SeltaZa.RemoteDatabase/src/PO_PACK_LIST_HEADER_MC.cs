/*
 * Maps the header of a purchase order pack list receipt, keyed by company, PO number and receipt
 * number. These are the same three parts that begin the key of PO_PACK_LIST_DETAIL_MC. The header
 * holds status and selection flags, pack list and invoice numbers, remarks and the decimal
 * Total_Detail_Extension.
 */
using PriviNia.Core.RecordProcessor;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PO_PACK_LIST_HEADER_MC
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

        [Required]
        [StringLength(15)]
        public string Pack_List_Number { get; set; }

        /// <summary>
        /// Receipt_Date is nullable, so a header without a receipt date stores null. The required
        /// strings below, including the 65-character Remarks, must not be blank to pass validation.
        /// </summary>
        public DateTime? Receipt_Date { get; set; }

        [Required]
        [StringLength(65)]
        public string Remarks { get; set; }

        [Required]
        [StringLength(1)]
        public string Status_Flag { get; set; }

        [Required]
        public Decimal Total_Detail_Extension { get; set; }

        [Required]
        [StringLength(1)]
        public string Select_Flag { get; set; }

        [Required]
        [StringLength(20)]
        public string Invoice_Number { get; set; }

        [Required]
        [StringLength(1)]
        public string Job_Site_Status_Code { get; set; }
    }
}
