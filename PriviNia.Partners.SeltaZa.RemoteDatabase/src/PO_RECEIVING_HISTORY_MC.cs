/*
 * Describes one receiving-history record in the same attribute style as the purchase-order types.
 * Four strings form its key: Company_Code, PO_Number and two System_Key parts, so one PO number
 * can appear on many records. The quantity, amount and unit cost decimals also carry Precision
 * attributes. Received_Date, AP_Invoice_Date and GL_Date are the nullable members.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.RecordProcessor;
namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PO_RECEIVING_HISTORY_MC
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
        [StringLength(15)]
        [UniqueIdentifier]
        public string System_Key_1 { get; set; }

        [Key]
        [StringLength(15)]
        [UniqueIdentifier]
        public string System_Key_2 { get; set; }

        [Required]
        [StringLength(10)]
        public string Vendor_Code { get; set; }

        /// <summary>
        /// Item_Code is limited to 10 characters here against 15 on the purchase-order line. A
        /// 12-character item code that validates on a line therefore fails StringLength here.
        /// </summary>
        [Required]
        [StringLength(10)]
        public string Item_Code { get; set; }

        [Required]
        [StringLength(35)]
        public string Item_Description { get; set; }

        [Required]
        [StringLength(12)]
        public string GL_Account { get; set; }

        [Required]
        [StringLength(10)]
        public string Job_Number { get; set; }

        [Required]
        [StringLength(20)]
        public string Phase_Code { get; set; }

        [Required]
        [StringLength(3)]
        public string Cost_Type { get; set; }

        [Required]
        [Precision(12, 2)]
        public decimal Received_Quantity { get; set; }

        [Required]
        [Precision(12, 2)]
        public decimal Received_Amount { get; set; }

        public DateTime? Received_Date { get; set; }

        [Required]
        [StringLength(20)]
        public string AP_Invoice_Number { get; set; }

        public DateTime? AP_Invoice_Date { get; set; }

        [Required]
        [StringLength(10)]
        public string Equipment_Code { get; set; }

        [Required]
        [StringLength(4)]
        public string Equipment_Category { get; set; }

        /// <summary>
        /// Unit_Cost's Precision arguments are (12, 4), against (12, 2) for quantity and amount. No
        /// member derives one from another, so Received_Amount is not recomputed from
        /// Received_Quantity times Unit_Cost.
        /// </summary>
        [Required]
        [Precision(12, 4)]
        public decimal Unit_Cost { get; set; }

        public DateTime? GL_Date { get; set; }

        [Required]
        [StringLength(3)]
        public string Blanket_Release_Number { get; set; }

        /// <summary>
        /// Received_Date_Year and Received_Date_Period are independent of the nullable
        /// Received_Date. They are Required, so they must be non-blank even when no receipt date is
        /// set.
        /// </summary>
        [Required]
        [StringLength(5)]
        public string Received_Date_Year { get; set; }

        [Required]
        [StringLength(2)]
        public string Received_Date_Period { get; set; }

        [Required]
        [StringLength(10)]
        public string WO_Number { get; set; }

        [Required]
        [StringLength(8)]
        public string System_ID { get; set; }

        [Required]
        [StringLength(2)]
        public string Component_Number { get; set; }

        [Required]
        [StringLength(10)]
        public string SC_Contract { get; set; }

        [Required]
        [StringLength(14)]
        public string Sequence { get; set; }
    }
}
