/*
 * Describes one purchase-order header as a property bag with validation attributes. Company_Code
 * and PO_Number form a two-part key, and the other members are Required length-limited strings,
 * Required decimals or nullable dates. Nothing here computes or cross-checks values, so totals,
 * flags, and the year and period strings hold whatever the caller puts in them. The rules take
 * effect only when a caller runs them, for example through Validator.TryValidateObject.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.RecordProcessor;
namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PO_PURCHASE_ORDER_HEADER_MC
    {
        /// <summary>
        /// The key has two parts, so a company and PO number pair identifies one header.
        /// Company_Code has length 3 and PO_Number has length 10, the same as in the detail and
        /// receiving types, so the same values fit all three.
        /// </summary>
        [Key]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [Key]
        [StringLength(10)]
        [UniqueIdentifier]
        public string PO_Number { get; set; }

        [Required]
        [StringLength(10)]
        public string Vendor_Code { get; set; }

        [Required]
        [StringLength(1)]
        public string Ship_To_Code { get; set; }

        [Required]
        [StringLength(10)]
        public string Job_Number { get; set; }

        [Required]
        [StringLength(30)]
        public string Ship_Name { get; set; }

        [Required]
        [StringLength(30)]
        public string Ship_Address_1 { get; set; }

        [Required]
        [StringLength(30)]
        public string Ship_Address_2 { get; set; }

        [Required]
        [StringLength(25)]
        public string Ship_City { get; set; }

        [Required]
        [StringLength(2)]
        public string Ship_State { get; set; }

        [Required]
        [StringLength(10)]
        public string Ship_Zip_Code { get; set; }

        /// <summary>
        /// Seven members are nullable: the three PO dates, the two due dates, Received_Date and
        /// Blanket_Exp_Date. They are the only non-key members that may be left unset without
        /// failing Required.
        /// </summary>
        public DateTime? PO_Date_List1 { get; set; }

        public DateTime? PO_Date_List2 { get; set; }

        public DateTime? PO_Date_List3 { get; set; }

        [Required]
        [StringLength(1)]
        public string Terms_Code { get; set; }

        /// <summary>
        /// Payment_Days, Discount_Days and the other decimals are non-nullable, so Required never
        /// rejects them and an unset value reads as 0. No attribute limits them to whole numbers or
        /// to a range, such as 0 to 100 for Terms_Percent.
        /// </summary>
        [Required]
        public decimal Payment_Days { get; set; }

        [Required]
        [StringLength(20)]
        public string Terms_Description { get; set; }

        [Required]
        [StringLength(1)]
        public string Discount_From_Code { get; set; }

        [Required]
        public decimal Discount_Days { get; set; }

        [Required]
        public decimal Terms_Percent { get; set; }

        [Required]
        [StringLength(20)]
        public string Ordered_By { get; set; }

        [Required]
        [StringLength(20)]
        public string Confirmed_By { get; set; }

        [Required]
        [StringLength(1)]
        public string Resale_Flag { get; set; }

        [Required]
        public decimal Tax_Percent { get; set; }

        [Required]
        [StringLength(1)]
        public string PO_Print_Flag { get; set; }

        /// <summary>
        /// Status_Flag allows six characters while most flags here allow one. A four-character
        /// status fits here but would fail StringLength(1) on a single-character flag.
        /// </summary>
        [Required]
        [StringLength(6)]
        public string Status_Flag { get; set; }

        [Required]
        [StringLength(15)]
        public string Ship_Via { get; set; }

        [Required]
        [StringLength(25)]
        public string Ship_Terms { get; set; }

        [Required]
        [StringLength(15)]
        public string FOB { get; set; }

        [Required]
        [StringLength(29)]
        public string Special_Instructions { get; set; }

        [Required]
        [StringLength(29)]
        public string Remarks { get; set; }

        [Required]
        [StringLength(10)]
        public string Warehouse_Code { get; set; }

        /// <summary>
        /// Taxable_Amount, Non_Taxable_Amount, Tax_Total and PO_Total_Amount sit side by side with
        /// no rule tying them together. Editing a part does not change a total, and a mismatched
        /// set still validates.
        /// </summary>
        [Required]
        public decimal Taxable_Amount { get; set; }

        [Required]
        public decimal Non_Taxable_Amount { get; set; }

        [Required]
        public decimal Tax_Total { get; set; }

        [Required]
        public decimal PO_Total_Amount { get; set; }

        public DateTime? Due_Date_List1 { get; set; }

        public DateTime? Due_Date_List2 { get; set; }

        [Required]
        public decimal Total_Freight { get; set; }

        [Required]
        [StringLength(1)]
        public string Reference_Flag { get; set; }

        [Required]
        [StringLength(1)]
        public string PO_Type { get; set; }

        public DateTime? Received_Date { get; set; }

        [Required]
        [StringLength(1)]
        public string Received_Flag { get; set; }

        [Required]
        public decimal Last_Receipt_Number { get; set; }

        [Required]
        [StringLength(10)]
        public string Proposed_PO_Number { get; set; }

        [Required]
        [StringLength(10)]
        public string Batch_Code { get; set; }

        [Required]
        [StringLength(15)]
        public string Use_Tax_Code { get; set; }

        [Required]
        public decimal Current_Revision { get; set; }

        [Required]
        [StringLength(1)]
        public string Blanket_PO { get; set; }

        public DateTime? Blanket_Exp_Date { get; set; }

        [Required]
        public decimal Blanket_Total_Amt { get; set; }

        [Required]
        [StringLength(20)]
        public string Blanket_Vendor_Num { get; set; }

        [Required]
        public decimal Current_Blanket_Release { get; set; }

        [Required]
        [StringLength(10)]
        public string Routing_Code { get; set; }

        [Required]
        [StringLength(1)]
        public string Release_Schedule_Exists { get; set; }

        /// <summary>
        /// These year and period strings sit beside PO_Date_List1 and PO_Date_List3 but are
        /// separate fields, so setting a date does not update them. Because they are Required, they
        /// must be non-blank even when the matching date is null.
        /// </summary>
        [Required]
        [StringLength(5)]
        public string PO_Date_List1_Year { get; set; }

        [Required]
        [StringLength(2)]
        public string PO_Date_List1_Period { get; set; }

        [Required]
        [StringLength(5)]
        public string PO_Date_List3_Year { get; set; }

        [Required]
        [StringLength(2)]
        public string PO_Date_List3_Period { get; set; }

        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }

        [Required]
        [StringLength(15)]
        public string Bank_Account_Code { get; set; }

        [Required]
        [StringLength(10)]
        public string Card_Number { get; set; }

        [Required]
        [StringLength(3)]
        public string Currency_Code { get; set; }

        [Required]
        [StringLength(1)]
        public string PO_Method { get; set; }

        /// <summary>
        /// Comment allows 250 characters, far more than the 29 for Special_Instructions and
        /// Remarks. Like every Required string here it fails when empty, so a header with no
        /// comment still needs a non-blank value to validate.
        /// </summary>
        [Required]
        [StringLength(250)]
        public string Comment { get; set; }

        [Required]
        [StringLength(10)]
        public string VAT_Code { get; set; }

        [Required]
        public decimal Total_VAT_Amt { get; set; }

        [Required]
        [StringLength(4)]
        public string Purch_Loc_Code { get; set; }

        [Required]
        [StringLength(4)]
        public string Pay_Loc_Code { get; set; }

        [Required]
        [StringLength(1)]
        public string Accrue_PO_Costs { get; set; }


    }
}
