/*
 * Maps a row of the jobcst table to a plain object, with one property per Column attribute and no
 * behaviour of its own. Cost, billing, payroll and equipment figures sit side by side as nullable
 * decimals and ints, so a consumer must treat each one as possibly null.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("jobcst")]
    public class JobCost
    {
        [Column("[_idnum]")] public System.Guid? Id { get; set; }
        [Column("[acrinv]")] public int? InvoiceRecordNum { get; set; }
        [Column("[active]")] public int? Billinginprocess { get; set; }
        [Column("[actprd]")] public int? Period { get; set; }
        /// <summary>
        /// BillingAmount, BillingQuantity and BillingTotal are separate columns, and nothing in
        /// this class keeps BillingTotal in step with the other two.
        /// </summary>
        [Column("[blgamt]")] public decimal? BillingAmount { get; set; }
        [Column("[blgqty]")] public decimal? BillingQuantity { get; set; }
        [Column("[blgttl]")] public decimal? BillingTotal { get; set; }
        /// <summary>
        /// EquipmentUnit maps blgunt, while Unit further down maps eqpunt. Both are int? and easy
        /// to confuse.
        /// </summary>
        [Column("[blgunt]")] public int? EquipmentUnit { get; set; }
        [Column("[bllsts]")] public int? BillingStatus { get; set; }
        [Column("[cstamt]")] public decimal? CostAmount { get; set; }
        /// <summary>
        /// CostCode is a decimal here, as it is in ApAccountVendors, while CostType is an int?.
        /// </summary>
        [Column("[cstcde]")] public decimal? CostCode { get; set; }
        [Column("[csthrs]")] public decimal? Hours { get; set; }
        [Column("[csttyp]")] public int? CostType { get; set; }
        [Column("[dscrpt]")] public string Description { get; set; }
        [Column("[empnum]")] public int? Employee { get; set; }
        [Column("[entdte]")] public System.DateTime? Entered { get; set; }
        [Column("[eqpnum]")] public int? Equipment { get; set; }
        [Column("[eqpqty]")] public decimal? Quantity { get; set; }
        [Column("[eqptyp]")] public int? Type { get; set; }
        [Column("[eqpunt]")] public int? Unit { get; set; }
        [Column("[grswge]")] public decimal? GrossWage { get; set; }
        [Column("[jobnum]")] public int? Job { get; set; }
        /// <summary>
        /// LinkNum maps lgrrec, the same column name that ArPayment maps to LedgerReferenceNumber.
        /// </summary>
        [Column("[lgrrec]")] public int? LinkNum { get; set; }
        [Column("[ntetxt]")] public string Notes { get; set; }
        [Column("[ovhamt]")] public decimal? OverheadAmount { get; set; }
        [Column("[ovrrde]")] public int? OverrideBillingAmount { get; set; }
        [Column("[payrec]")] public int? PayrollRecordNum { get; set; }
        [Column("[paytyp]")] public int? PayType { get; set; }
        [Column("[pftamt]")] public decimal? ProfitAmount { get; set; }
        [Column("[phsnum]")] public int? Phase { get; set; }
        [Column("[pieces]")] public decimal? Pieces { get; set; }
        [Column("[postyr]")] public int? PostingYear { get; set; }
        [Column("[recnum]")] public int? RecordNum { get; set; }
        [Column("[shwamt]")] public decimal? ShownMarkup { get; set; }
        [Column("[srcnum]")] public int? Source { get; set; }
        [Column("[status]")] public int? Status { get; set; }
        [Column("[taxabl]")] public int? Subjecttosalestax { get; set; }
        /// <summary>
        /// Date maps trndte and Entered maps a separate column, entdte, so the two DateTime? values
        /// are set independently.
        /// </summary>
        [Column("[trndte]")] public System.DateTime? Date { get; set; }
        [Column("[trnnum]")] public string TransactionNum { get; set; }
        [Column("[usrnme]")] public string User { get; set; }
        [Column("[vndnum]")] public int? Vendor { get; set; }
        [Column("[wrkord]")] public string WorkOrderNum { get; set; }
    }
}
