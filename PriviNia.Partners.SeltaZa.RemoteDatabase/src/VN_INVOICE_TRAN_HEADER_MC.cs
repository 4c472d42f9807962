/*
 * Maps the header of a vendor invoice transaction to a table row. Four key properties, ordered by
 * Column(Order), form a composite key whose names and lengths match the leading key of
 * VN_INVOICE_TRAN_DETAIL_MC, so one header can pair with many detail lines told apart by Sequence.
 * Strings carry length limits and Required rules, amounts are non-nullable decimals, and dates are
 * nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class VN_INVOICE_TRAN_HEADER_MC
    {
        
        
        /// <summary>
        /// Company_Code and Vendor_Code match the key of VN_VENDOR_MASTER_MC in name and length, so
        /// a header's vendor can be found there by those two values.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        public string Company_Code { get; set; }
        
        [Key]
        [Column(Order = 1)]
        [StringLength(10)]
        public string Vendor_Code { get; set; }
        
        [Key]
        [Column(Order = 2)]
        [StringLength(20)]
        public string Invoice_Number { get; set; }
        
        /// <summary>
        /// Invoice_Type_Code is part of the key, so one Invoice_Number for the same company and
        /// vendor can exist once for each type code.
        /// </summary>
        [Key]
        [Column(Order = 3)]
        [StringLength(1)]
        public string Invoice_Type_Code { get; set; }
        
        [Required]
        [StringLength(10)]
        public string Batch_Code { get; set; }
        [Required]
        [StringLength(10)]
        public string Contract_Number { get; set; }
        [Required]
        [StringLength(10)]
        public string Subcontract_Job { get; set; }
        [Required]
        [StringLength(1)]
        public string Status { get; set; }
        [Required]
        [StringLength(12)]
        public string AP_GL_Account { get; set; }
        [Required]
        [StringLength(12)]
        public string Cash_GL_Account { get; set; }
        /// <summary>
        /// Year and Period are strings limited to 4 and 2 characters, so they compare as text: "3"
        /// and "03" are different periods and sort differently.
        /// </summary>
        [Required]
        [StringLength(4)]
        public string Year { get; set; }
        [Required]
        [StringLength(2)]
        public string Period { get; set; }
        [Required]
        [StringLength(6)]
        public string Check_Number { get; set; }
        /// <summary>
        /// Check_Amount is a non-nullable decimal while Check_Date is nullable, so an absent check
        /// shows as a null date but a 0 amount.
        /// </summary>
        public decimal Check_Amount { get; set; }
        public DateTime? Check_Date { get; set; }
        public decimal Invoice_Amount { get; set; }
        public decimal Discount_Eligible { get; set; }
        public decimal Retention_Amount { get; set; }
        /// <summary>
        /// The numbered Date_List and Remarks_List properties are separate columns, not
        /// collections, so each is read and written by name.
        /// </summary>
        public DateTime? Date_List1 { get; set; }
        public DateTime? Date_List2 { get; set; }
        public DateTime? Date_List3 { get; set; }
        public DateTime? Date_List4 { get; set; }
        public DateTime? Date_List5 { get; set; }
        [Required]
        [StringLength(10)]
        public string PO_Number { get; set; }
        [Required]
        [StringLength(30)]
        public string Remarks { get; set; }
        [Required]
        [StringLength(30)]
        public string Vendor_Name { get; set; }
        [Required]
        [StringLength(30)]
        public string Address_1 { get; set; }
        [Required]
        [StringLength(30)]
        public string Address_2 { get; set; }
        [Required]
        [StringLength(25)]
        public string Address_3 { get; set; }
        [Required]
        [StringLength(2)]
        public string State { get; set; }
        [Required]
        [StringLength(10)]
        public string Zip_Code { get; set; }
        [Required]
        [StringLength(1)]
        public string Post_Flag { get; set; }
        /// <summary>
        /// Time_Entered (6 characters) and Time_Stamp (8 characters) are strings kept apart from
        /// the DateTime Date_Stamp; nothing here combines them.
        /// </summary>
        [Required]
        [StringLength(6)]
        public string Time_Entered { get; set; }
        [Required]
        [StringLength(1)]
        public string Print_Flag { get; set; }
        [Required]
        [StringLength(1)]
        public string Update_Flag { get; set; }
        [Required]
        [StringLength(60)]
        public string Remarks_List1 { get; set; }
        [Required]
        [StringLength(60)]
        public string Remarks_List2 { get; set; }
        [Required]
        [StringLength(60)]
        public string Remarks_List3 { get; set; }
        /// <summary>
        /// Taxable_Amount, Non_Tax_Amount and Tax_Amount are stored on their own, and no code here
        /// keeps them consistent with Invoice_Amount.
        /// </summary>
        public decimal Taxable_Amount { get; set; }
        public decimal Non_Tax_Amount { get; set; }
        public decimal Tax_Amount { get; set; }
        [Required]
        [StringLength(15)]
        public string Bank_Account_Code { get; set; }
        public DateTime? Date_Stamp { get; set; }
        [Required]
        [StringLength(8)]
        public string Time_Stamp { get; set; }
        [Required]
        [StringLength(1)]
        public string Recalculate_Tax_Flag { get; set; }
        [Required]
        [StringLength(3)]
        public string Subcontract_Job_Company { get; set; }
        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }
        [Required]
        [StringLength(10)]
        public string Card_Number { get; set; }
        [Required]
        [StringLength(10)]
        public string Back_Charge_Subcontract { get; set; }
        [Required]
        [StringLength(3)]
        public string Entered_By { get; set; }
        [Required]
        [StringLength(5)]
        public string Payment_Number { get; set; }
        [Required]
        [StringLength(3)]
        public string Currency_Code { get; set; }
        /// <summary>
        /// Exchange_Rate is non-nullable, so an unset rate is 0 rather than 1.
        /// </summary>
        public decimal Exchange_Rate { get; set; }
        [Required]
        [StringLength(10)]
        public string VAT_Code { get; set; }
        public decimal VAT_Tax_Percent { get; set; }
        public decimal Total_VAT_Amt { get; set; }
        public decimal Retention_VAT_Amt { get; set; }
        [Required]
        [StringLength(1)]
        public string VAT_Override { get; set; }
        [Required]
        [StringLength(4)]
        public string Pay_Loc_Code { get; set; }
    }
}
