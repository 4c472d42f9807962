/*
 * Maps one line of a vendor invoice transaction to a table row through data annotations. Five key
 * properties form a composite key, ordered by Column(Order). Strings carry length limits and
 * mostly Required rules, and amounts are non-nullable decimals. The first four key properties
 * match VN_INVOICE_TRAN_HEADER_MC in name and length, so a header's key plus Sequence identifies
 * one line.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class VN_INVOICE_TRAN_DETAIL_MC
    {
        
        /// <summary>
        /// Key on several properties makes a composite key, and the Column Order values 0 to 4 tell
        /// Entity Framework the key's column order, which is the order key values must be passed to
        /// lookups such as Find.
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
        
        [Key]
        [Column(Order = 3)]
        [StringLength(1)]
        public string Invoice_Type_Code { get; set; }
        
        /// <summary>
        /// Sequence is text of at most 3 characters, so ordering by it compares characters: "10"
        /// sorts before "9" unless values are zero-padded such as "009".
        /// </summary>
        [Key]
        [Column(Order = 4)]
        [StringLength(3)]
        public string Sequence { get; set; }

        /// <summary>
        /// Required makes DataAnnotations validation reject null, empty and whitespace-only
        /// strings, and StringLength(12) rejects longer text, so a 13-character account fails
        /// validation.
        /// </summary>
        [Required]
        [StringLength(12)]
        public string Distribution_GL_Account { get; set; }
        /// <summary>
        /// Debit_Amount and Credit_Amount are non-nullable decimals, so an unset amount reads as 0
        /// rather than missing, and nothing here ties the two together.
        /// </summary>
        public decimal Debit_Amount { get; set; }
        public decimal Credit_Amount { get; set; }
        [Required]
        [StringLength(1)]
        public string GL_Post_Flag { get; set; }
        [Required]
        [StringLength(10)]
        public string Job_Number { get; set; }
        [Required]
        [StringLength(20)]
        public string Phase_Code { get; set; }
        [Required]
        [StringLength(1)]
        public string Cost_Type { get; set; }
        [Required]
        [StringLength(30)]
        public string Remarks { get; set; }
        [Required]
        [StringLength(10)]
        public string Equipment_Code { get; set; }
        [Required]
        [StringLength(4)]
        public string Equipment_Category { get; set; }
        /// <summary>
        /// Company_Code_2 has the same 3-character limit as the key Company_Code but is outside the
        /// key, so changing it does not change which row this is.
        /// </summary>
        [Required]
        [StringLength(3)]
        public string Company_Code_2 { get; set; }
        [Required]
        [StringLength(12)]
        public string This_Company_GL { get; set; }
        [Required]
        [StringLength(12)]
        public string Other_Company_GL { get; set; }
        [Required]
        [StringLength(3)]
        public string Unit_Of_Measure { get; set; }
        public decimal Quantity { get; set; }
        [Required]
        [StringLength(15)]
        public string Use_Tax_Code { get; set; }
        public decimal Tax_Extension { get; set; }
        [Required]
        [StringLength(10)]
        public string PM_Work_Order { get; set; }
        public decimal Discount_Percent { get; set; }
        [Required]
        [StringLength(15)]
        public string Item_Code { get; set; }
        [Required]
        [StringLength(15)]
        public string Tax_Code { get; set; }
        [Required]
        [StringLength(1)]
        public string Taxable_Flag { get; set; }
        public decimal Tax_Amount { get; set; }
        public decimal Tax_Percent { get; set; }
        [Required]
        [StringLength(10)]
        public string Bid_Item_Number { get; set; }
        /// <summary>
        /// The numbered hours and extension properties are separate columns rather than a
        /// collection, so code must read each by name.
        /// </summary>
        public decimal Subcontractor_Worked_Hours1 { get; set; }
        public decimal Subcontractor_Worked_Hours2 { get; set; }
        public decimal Subcontractor_Worked_Hours3 { get; set; }
        public decimal Subcontractor_Worked_Ext1 { get; set; }
        public decimal Subcontractor_Worked_Ext2 { get; set; }
        public decimal Subcontractor_Worked_Ext3 { get; set; }
        [Required]
        [StringLength(30)]
        public string Subcontractor_Message { get; set; }
        [Required]
        [StringLength(10)]
        public string Labor_Bill_Rate_Code { get; set; }
        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }
        [Required]
        [StringLength(10)]
        public string WO_Number { get; set; }
        [Required]
        [StringLength(35)]
        public string Item_Desc { get; set; }
        [Required]
        [StringLength(8)]
        public string WO_Equipment { get; set; }
        [Required]
        [StringLength(2)]
        public string WO_Component { get; set; }
        [Required]
        [StringLength(10)]
        public string SC_Contract { get; set; }
        [Required]
        [StringLength(36)]
        public string Control_Code { get; set; }
        [Required]
        [StringLength(1)]
        public string Billing_Flag { get; set; }
        /// <summary>
        /// Billed-to-date and estimated figures are stored values: Current_Bill_Amount is not
        /// derived from Current_Bill_Quantity and Unit_Price here.
        /// </summary>
        public decimal WO_Unit_Price { get; set; }
        public decimal Unit_Price { get; set; }
        public decimal Current_Bill_Quantity { get; set; }
        public decimal Current_Bill_Amount { get; set; }
        public decimal Quantity_Billed_To_Date { get; set; }
        public decimal Amount_Billed_To_Date { get; set; }
        public decimal Estimated_Quantity { get; set; }
        public decimal Estimated_Bid { get; set; }
        [Required]
        [StringLength(1)]
        public string Retention_Flag { get; set; }
    }
}
