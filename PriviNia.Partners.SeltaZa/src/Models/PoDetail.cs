/*
 * Describes one purchase order detail line whose text fields carry DataAnnotations StringLength
 * caps. Validation that honours these caps rejects longer values; for example, a 16 character
 * ItemCode fails against its cap of 15. PONumber is the only property marked UniqueIdentifier from
 * the record processor library. Money and quantity columns are non-nullable decimals that read 0
 * when unset, and DeliveryDate is the only date and the only nullable column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a PO_PURCHASE_ORDER_DETAIL_MC row; Code holds the line number, PoNumber the order.
    /// </summary>
    public class PoDetail : SeltaZaBase
    {
        /// <summary>
        /// Both UniqueIdentifier and StringLength(10) apply here, so an order number of 11
        /// characters fails the length check.
        /// </summary>
        [UniqueIdentifier]
        [StringLength(10)]
        public string PONumber { get; set; }

        /// <summary>
        /// The quantity columns come as five numbered values, List1 to List5, while tax amount and
        /// line extension come as two each.
        /// </summary>
        public decimal POQuantityList1 { get; set; }

        public decimal POQuantityList2 { get; set; }

        public decimal POQuantityList3 { get; set; }

        public decimal POQuantityList4 { get; set; }

        public decimal POQuantityList5 { get; set; }

        [StringLength(15)]
        public string ItemCode { get; set; }

        [StringLength(35)]
        public string ItemDescription { get; set; }

        [StringLength(3)]
        public string UnitOfMeasure { get; set; }

        public decimal ItemPrice { get; set; }

        public decimal ItemDiscountPercent { get; set; }

        public decimal TaxPercent { get; set; }

        public decimal TaxAmountList1 { get; set; }

        public decimal TaxAmountList2 { get; set; }

        public decimal LineExtensionList1 { get; set; }

        public decimal LineExtensionList2 { get; set; }

        public DateTime? DeliveryDate { get; set; }

        [StringLength(12)]
        public string GLAccount { get; set; }

        [StringLength(10)]
        public string JobNumber { get; set; }

        [StringLength(20)]
        public string PhaseCode { get; set; }

        [StringLength(3)]
        public string CostType { get; set; }

        [StringLength(250)]
        public string Message { get; set; }

        public decimal ReceivedExtension { get; set; }

        [StringLength(10)]
        public string WarehouseCode { get; set; }

        [StringLength(10)]
        public string WONumber { get; set; }

        [StringLength(14)]
        public string Sequence { get; set; }

        public decimal PricePerFactor { get; set; }

        [StringLength(10)]
        public string EquipmentCode { get; set; }

        [StringLength(4)]
        public string EquipmentCategory { get; set; }

        public decimal OpenReceiptQuantity { get; set; }

        [StringLength(15)]
        public string UseTaxCode { get; set; }

        public decimal UseTaxExtension { get; set; }

        [StringLength(10)]
        public string PMWorkOrder { get; set; }

        public decimal TermsDiscountPercent { get; set; }

        [StringLength(15)]
        public string TaxCode { get; set; }

        /// <summary>
        /// The flag columns here and below are capped at one character, so each holds a single
        /// character or stays empty.
        /// </summary>
        [StringLength(1)]
        public string TaxableFlag { get; set; }

        [StringLength(1)]
        public string WOFlag { get; set; }

        [StringLength(2)]
        public string ComponentNumber { get; set; }

        [StringLength(8)]
        public string SystemID { get; set; }

        public decimal WOItemPrice { get; set; }

        [StringLength(3)]
        public string BlanketReleaseNumber { get; set; }

        [StringLength(10)]
        public string CostCenter { get; set; }

        [StringLength(10)]
        public string SCContract { get; set; }

        /// <summary>
        /// At 36 characters ControlCode is the second longest text field, after Message at 250.
        /// </summary>
        [StringLength(36)]
        public string ControlCode { get; set; }

        [StringLength(1)]
        public string BillingFlag { get; set; }

        /// <summary>
        /// LineType is the last column and, like the flags, takes at most one character.
        /// </summary>
        [StringLength(1)]
        public string LineType { get; set; }
    }
}
