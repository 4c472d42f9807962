/*
 * Describes one purchase-order line as a property bag with validation attributes and no behaviour.
 * Three string parts form its key, and most other members are Required strings bounded by
 * StringLength or Required decimals. Delivery_Date is the only member that may be null. The
 * attributes act only when something such as the DataAnnotations Validator reads them; setting a
 * property checks nothing. Company_Code and PO_Number have the same names and lengths as the key
 * of the purchase-order header type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.RecordProcessor;
namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PO_PURCHASE_ORDER_DETAIL_MC
    {
        /// <summary>
        /// Company_Code, PO_Number and Line_Number together form the key, so many lines can share
        /// one PO number as long as their line numbers differ. KeyAttribute is not a validation
        /// attribute, so the Validator does not reject a null or blank key part.
        /// </summary>
        [Key]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [Key]
        [StringLength(10)]
        [UniqueIdentifier]
        public string PO_Number { get; set; }

        /// <summary>
        /// Line_Number is text, so lines order by character rather than by value: "10" sorts before
        /// "2" unless the numbers are padded, as in "002" and "010".
        /// </summary>
        [Key]
        [StringLength(3)]
        [UniqueIdentifier]
        public string Line_Number { get; set; }

        /// <summary>
        /// Required on a non-nullable decimal never fails because the value cannot be null, so an
        /// unset quantity reads as 0 and passes.
        /// </summary>
        [Required]
        public decimal PO_Quantity_List1 { get; set; }

        [Required]
        public decimal PO_Quantity_List2 { get; set; }

        [Required]
        public decimal PO_Quantity_List3 { get; set; }

        [Required]
        public decimal PO_Quantity_List4 { get; set; }

        [Required]
        public decimal PO_Quantity_List5 { get; set; }

        /// <summary>
        /// Required with its default settings rejects null, empty and whitespace-only strings, and
        /// StringLength rejects anything over the limit. So "ABC" passes, "" fails, and a
        /// 16-character code fails the limit of 15. Validator.TryValidateObject checks StringLength
        /// only when validateAllProperties is true; otherwise it checks only Required.
        /// </summary>
        [Required]
        [StringLength(15)]
        public string Item_Code { get; set; }

        [Required]
        [StringLength(35)]
        public string Item_Description { get; set; }

        [Required]
        [StringLength(3)]
        public string Unit_Of_Measure { get; set; }

        [Required]
        public decimal Item_Price { get; set; }

        [Required]
        public decimal Item_Discount_Percent { get; set; }

        [Required]
        public decimal Tax_Percent { get; set; }

        [Required]
        public decimal Tax_Amount_List1 { get; set; }

        [Required]
        public decimal Tax_Amount_List2 { get; set; }

        [Required]
        public decimal Line_Extension_List1 { get; set; }

        [Required]
        public decimal Line_Extension_List2 { get; set; }

        /// <summary>
        /// Delivery_Date has no Required, so it is the one non-key member here that may be left
        /// unset.
        /// </summary>
        public DateTime? Delivery_Date { get; set; }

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
        [StringLength(250)]
        public string Message { get; set; }

        [Required]
        public decimal Received_Extension { get; set; }

        [Required]
        [StringLength(10)]
        public string Warehouse_Code { get; set; }

        [Required]
        [StringLength(10)]
        public string WO_Number { get; set; }

        [Required]
        [StringLength(14)]
        public string Sequence { get; set; }

        [Required]
        public decimal Price_Per_Factor { get; set; }

        [Required]
        [StringLength(10)]
        public string Equipment_Code { get; set; }

        [Required]
        [StringLength(4)]
        public string Equipment_Category { get; set; }

        [Required]
        public decimal Open_Receipt_Quantity { get; set; }

        [Required]
        [StringLength(15)]
        public string Use_Tax_Code { get; set; }

        [Required]
        public decimal Use_Tax_Extension { get; set; }

        [Required]
        [StringLength(10)]
        public string PM_Work_Order { get; set; }

        [Required]
        public decimal Terms_Discount_Percent { get; set; }

        [Required]
        [StringLength(15)]
        public string Tax_Code { get; set; }

        [Required]
        [StringLength(1)]
        public string Taxable_Flag { get; set; }

        [Required]
        [StringLength(1)]
        public string WO_Flag { get; set; }

        [Required]
        [StringLength(2)]
        public string Component_Number { get; set; }

        [Required]
        [StringLength(8)]
        public string System_ID { get; set; }

        [Required]
        public decimal WO_Item_Price { get; set; }

        [Required]
        [StringLength(3)]
        public string Blanket_Release_Number { get; set; }

        [Required]
        [StringLength(10)]
        public string Cost_Center { get; set; }

        [Required]
        [StringLength(10)]
        public string SC_Contract { get; set; }

        [Required]
        [StringLength(36)]
        public string Control_Code { get; set; }

        [Required]
        [StringLength(1)]
        public string Billing_Flag { get; set; }

        [Required]
        [StringLength(1)]
        public string Line_Type { get; set; }

    }
}
