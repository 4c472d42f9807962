/*
 * Carries one purchase-order header as plain properties on top of SeltaZaBase, with no logic of
 * its own. StringLength attributes bound each text field so DataAnnotations validation can reject
 * values that are too long. Money, percent and day-count fields are non-nullable decimals, so an
 * unset value reads as 0. Every date is a nullable DateTime, so a missing date stays distinct from
 * a real one.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a PO_PURCHASE_ORDER_HEADER_MC row; Code holds the PO number.
    /// </summary>
    public class PoHeader : SeltaZaBase
    {
        /// <summary>
        /// Capped at 10 characters; DataAnnotations validation fails for a longer value rather than
        /// truncating it.
        /// </summary>
        [StringLength(10)]
        public string VendorCode { get; set; }

        /// <summary>
        /// The many StringLength(1) fields hold single-character codes or flags; a two-character
        /// value fails validation.
        /// </summary>
        [StringLength(1)]
        public string ShipToCode { get; set; }

        [StringLength(10)]
        public string JobNumber { get; set; }

        [StringLength(30)]
        public string ShipName { get; set; }

        [StringLength(30)]
        public string ShipAddress1 { get; set; }

        [StringLength(30)]
        public string ShipAddress2 { get; set; }

        [StringLength(25)]
        public string ShipCity { get; set; }

        [StringLength(2)]
        public string ShipState { get; set; }

        [StringLength(10)]
        public string ShipZipCode { get; set; }

        /// <summary>
        /// The three PODateList dates are independent nullable values; nothing here orders them or
        /// requires any of them.
        /// </summary>
        public DateTime? PODateList1 { get; set; }

        public DateTime? PODateList2 { get; set; }

        public DateTime? PODateList3 { get; set; }

        [StringLength(1)]
        public string TermsCode { get; set; }

        /// <summary>
        /// A non-nullable decimal, so an unset value reads as 0 days rather than as "not given".
        /// </summary>
        public decimal PaymentDays { get; set; }

        [StringLength(20)]
        public string TermsDescription { get; set; }

        [StringLength(1)]
        public string DiscountFromCode { get; set; }

        public decimal DiscountDays { get; set; }

        /// <summary>
        /// Decimal keeps fractional percents exact, free of binary floating-point rounding.
        /// </summary>
        public decimal TermsPercent { get; set; }

        [StringLength(20)]
        public string OrderedBy { get; set; }

        [StringLength(20)]
        public string ConfirmedBy { get; set; }

        [StringLength(1)]
        public string ResaleFlag { get; set; }

        public decimal TaxPercent { get; set; }

        [StringLength(1)]
        public string POPrintFlag { get; set; }

        /// <summary>
        /// Allows six characters, unlike the one-character flag fields around it.
        /// </summary>
        [StringLength(6)]
        public string StatusFlag { get; set; }

        [StringLength(15)]
        public string ShipVia { get; set; }

        [StringLength(25)]
        public string ShipTerms { get; set; }

        [StringLength(15)]
        public string FOB { get; set; }

        [StringLength(29)]
        public string SpecialInstructions { get; set; }

        [StringLength(29)]
        public string Remarks { get; set; }

        [StringLength(10)]
        public string WarehouseCode { get; set; }

        /// <summary>
        /// The amounts are stored as given; nothing here checks that they add up to POTotalAmount.
        /// </summary>
        public decimal TaxableAmount { get; set; }

        public decimal NonTaxableAmount { get; set; }

        public decimal TaxTotal { get; set; }

        /// <summary>
        /// Not computed from TaxableAmount, NonTaxableAmount, TaxTotal or TotalFreight; it is
        /// whatever value was assigned.
        /// </summary>
        public decimal POTotalAmount { get; set; }

        public DateTime? DueDateList1 { get; set; }

        public DateTime? DueDateList2 { get; set; }

        public decimal TotalFreight { get; set; }

        [StringLength(1)]
        public string ReferenceFlag { get; set; }

        [StringLength(1)]
        public string POType { get; set; }

        /// <summary>
        /// Null when no receipt date is recorded; nothing here keeps it in step with ReceivedFlag.
        /// </summary>
        public DateTime? ReceivedDate { get; set; }

        [StringLength(1)]
        public string ReceivedFlag { get; set; }

        public decimal LastReceiptNumber { get; set; }

        [StringLength(10)]
        public string ProposedPONumber { get; set; }

        [StringLength(10)]
        public string BatchCode { get; set; }

        [StringLength(15)]
        public string UseTaxCode { get; set; }

        /// <summary>
        /// Held as decimal like the other counters, so a fractional value is not rejected here.
        /// </summary>
        public decimal CurrentRevision { get; set; }

        [StringLength(1)]
        public string BlanketPO { get; set; }

        public DateTime? BlanketExpDate { get; set; }

        public decimal BlanketTotalAmt { get; set; }

        [StringLength(20)]
        public string BlanketVendorNum { get; set; }

        public decimal CurrentBlanketRelease { get; set; }

        [StringLength(10)]
        public string RoutingCode { get; set; }

        [StringLength(1)]
        public string ReleaseScheduleExists { get; set; }

        /// <summary>
        /// Year and period are separate strings beside PODateList1, not derived from it, so
        /// updating that date does not change them.
        /// </summary>
        [StringLength(5)]
        public string PODateList1Year { get; set; }

        [StringLength(2)]
        public string PODateList1Period { get; set; }

        /// <summary>
        /// Same year/period pair for PODateList3; there is no such pair for PODateList2.
        /// </summary>
        [StringLength(5)]
        public string PODateList3Year { get; set; }

        [StringLength(2)]
        public string PODateList3Period { get; set; }

        [StringLength(10)]
        public string CostCenter { get; set; }

        [StringLength(15)]
        public string BankAccountCode { get; set; }

        [StringLength(10)]
        public string CardNumber { get; set; }

        [StringLength(3)]
        public string CurrencyCode { get; set; }

        [StringLength(1)]
        public string POMethod { get; set; }

        /// <summary>
        /// At 250 characters, the longest text field on the header.
        /// </summary>
        [StringLength(250)]
        public string Comment { get; set; }

        [StringLength(10)]
        public string VATCode { get; set; }

        public decimal TotalVATAmt { get; set; }

        [StringLength(4)]
        public string PurchLocCode { get; set; }

        [StringLength(4)]
        public string PayLocCode { get; set; }

        /// <summary>
        /// A one-character flag like the other StringLength(1) fields.
        /// </summary>
        [StringLength(1)]
        public string AccruePOCosts { get; set; }
    }
}
