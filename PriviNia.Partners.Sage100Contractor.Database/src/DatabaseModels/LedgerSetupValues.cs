/*
 * Holds one row of the lgrset table as nullable properties: single posting account numbers, the
 * current period, the fiscal year end date and eighteen Min/Max pairs that bound account ranges.
 * Every property is nullable, so a column with no value reads back as null instead of 0. The class
 * has no behaviour of its own, and callers read the numbers and apply them.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("lgrset")]
    public class LedgerSetupValues
    {
        /// <summary>
        /// The square brackets in these column strings quote the identifier as T-SQL does; keep the
        /// same form when adding a column so every name in this class stays alike.
        /// </summary>
        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        /// <summary>
        /// The properties from here down to the range pairs each hold a bare account number as
        /// int?, not an account object, so a caller has to look the account up itself.
        /// </summary>
        [Column("[ap_cmp]")]
        public int? WorkersCompPostingAcct { get; set; }
        [Column("[ap_dsc]")]
        public int? DiscountsEarnedPostingAcct { get; set; }
        [Column("[ap_hld]")]
        public int? HoldbackPayable { get; set; }
        [Column("[ap_sub]")]
        public int? POSalesTaxExpPostSubAcct { get; set; }
        [Column("[ap_tax]")]
        public int? POSalesExpPostingAcct { get; set; }
        [Column("[ar_dsc]")]
        public int? DiscountsGivenPostingAcct { get; set; }
        [Column("[ar_ern]")]
        public int? RetainedEarningsPostingAcct { get; set; }
        [Column("[ar_fin]")]
        public int? FinanceChargesPostingAcct { get; set; }
        [Column("[ar_hld]")]
        public int? HoldbackDue { get; set; }
        [Column("[ar_tax]")]
        public int? SalesTaxPayablePostingAcct { get; set; }
        [Column("[ar_wip]")]
        public int? WIPPayrollPostingAcct { get; set; }
        /// <summary>
        /// Stored as an integer, separate from FiscalYearEndDate, and nothing in this class keeps
        /// the two consistent.
        /// </summary>
        [Column("[curprd]")]
        public int? CurrentPeriod { get; set; }
        [Column("[ded_ap]")]
        public int? DedicatedAPAccount { get; set; }
        [Column("[ded_ar]")]
        public int? DedicatedARAccount { get; set; }
        [Column("[ded_sr]")]
        public int? DedicatedSRAccount { get; set; }
        [Column("[deddpr]")]
        public int? DedicatedEquipmentDeprcAcct { get; set; }
        [Column("[dedeqp]")]
        public int? DedicatedEquipmentAssetsAcct { get; set; }
        [Column("[dedinv]")]
        public int? DedicatedInventoryAccount { get; set; }
        [Column("[dedlns]")]
        public int? DedicatedEquipmentLoansAcct { get; set; }
        [Column("[dftact]")]
        public int? DefaultAccountImpPayrollClc { get; set; }
        [Column("[eqpjcs]")]
        public int? EquipmentJobCostPostingAcct { get; set; }
        [Column("[eqprpr]")]
        public int? EquipmentRepairPostingAcct { get; set; }
        [Column("[eqprvn]")]
        public int? EquipmentRevenuePostingAcct { get; set; }
        /// <summary>
        /// This is the only date-typed property in the class; every other value is an int? or the
        /// Guid? Id.
        /// </summary>
        [Column("[fscyrd]")]
        public DateTime? FiscalYearEndDate { get; set; }
        [Column("[fv_dcs]")]
        public int? FreightOrVarDirectCostAcct { get; set; }
        [Column("[fv_dsb]")]
        public int? FreightOrVarDirectCostSubAcct { get; set; }
        [Column("[fv_ohc]")]
        public int? FreightOrVarOverheadCostAcct { get; set; }
        [Column("[fv_ohs]")]
        public int? FreightOrVarOverheadCostSubAc { get; set; }
        [Column("[fv_wip]")]
        public int? FreightOrVarWIPCostPostAcct { get; set; }
        /// <summary>
        /// The Max properties start here (columns prefixed hgh) and the Min properties follow
        /// further down (prefixed low). Together they form 18 pairs that share a column suffix,
        /// such as hghcsh with lowcsh. Nothing enforces Min &lt;= Max or keeps ranges from
        /// overlapping. To test account 1050, a caller checks CashAccountRangeMin &lt;= 1050
        /// &amp;&amp; 1050 &lt;= CashAccountRangeMax. In C#, comparing an int with a null int?
        /// yields false, so a range with either bound null matches no account.
        /// </summary>
        [Column("[hghadm]")]
        public int? AdminExpenseAccountMax { get; set; }
        [Column("[hghast]")]
        public int? CurrentAssetsAccountRangeMax { get; set; }
        [Column("[hghcsh]")]
        public int? CashAccountRangeMax { get; set; }
        [Column("[hghcur]")]
        public int? CurrentLiabilitiesAccountMax { get; set; }
        [Column("[hghdir]")]
        public int? DirectExpenseAccountRangeMax { get; set; }
        [Column("[hghdpr]")]
        public int? AccumDeprAccountRangeMax { get; set; }
        [Column("[hgheqp]")]
        public int? EquipOrShopExpenseAccountMax { get; set; }
        [Column("[hgheqt]")]
        public int? EquityAccountRangeMax { get; set; }
        [Column("[hghfix]")]
        public int? FixedAssetsAccountRangeMax { get; set; }
        [Column("[hghinc]")]
        public int? OtherIncomeAccountRangeMax { get; set; }
        /// <summary>
        /// Unlike the other seventeen pairs, this pair and AccountRangeMin carry no category in
        /// their names.
        /// </summary>
        [Column("[hghlgr]")]
        public int? AccountRangeMax { get; set; }
        [Column("[hghlng]")]
        public int? LongTermLiabAccountMax { get; set; }
        [Column("[hghopr]")]
        public int? OperatingIncomeAccountMax { get; set; }
        [Column("[hghoth]")]
        public int? OtherAssetsAccountRangeMax { get; set; }
        [Column("[hghovh]")]
        public int? OverheadExpenseAccountMax { get; set; }
        [Column("[hghown]")]
        public int? OwnersDrawingAccountRangeMax { get; set; }
        [Column("[hghtax]")]
        public int? AfterTaxExpenseAccountMax { get; set; }
        [Column("[hghwip]")]
        public int? WIPAssetsAccountRangeMax { get; set; }
        /// <summary>
        /// Read as a bare integer code, and this class does not define what each code means.
        /// </summary>
        [Column("[invmth]")]
        public int? InventoryValuationMethod { get; set; }
        [Column("[invofs]")]
        public int? InventoryOffsetAccount { get; set; }
        /// <summary>
        /// These are the Min halves of the range pairs; when a pair is added or removed, change it
        /// together with its Max property above.
        /// </summary>
        [Column("[lowadm]")]
        public int? AdminExpenseAccountMin { get; set; }
        [Column("[lowast]")]
        public int? CurrentAssetsAccountRangeMin { get; set; }
        [Column("[lowcsh]")]
        public int? CashAccountRangeMin { get; set; }
        [Column("[lowcur]")]
        public int? CurrentLiabilitiesAccountMin { get; set; }
        [Column("[lowdir]")]
        public int? DirectExpenseAccountRangeMin { get; set; }
        [Column("[lowdpr]")]
        public int? AccumDeprAccountRangeMin { get; set; }
        [Column("[loweqp]")]
        public int? EquipOrShopExpenseAccountMin { get; set; }
        [Column("[loweqt]")]
        public int? EquityAccountRangeMin { get; set; }
        [Column("[lowfix]")]
        public int? FixedAssetsAccountRangeMin { get; set; }
        [Column("[lowinc]")]
        public int? OtherIncomeAccountRangeMin { get; set; }
        [Column("[lowlgr]")]
        public int? AccountRangeMin { get; set; }
        [Column("[lowlng]")]
        public int? LongTermLiabAccountMin { get; set; }
        [Column("[lowopr]")]
        public int? OperatingIncomeAccountMin { get; set; }
        [Column("[lowoth]")]
        public int? OtherAssetsAccountRangeMin { get; set; }
        [Column("[lowovh]")]
        public int? OverheadExpenseAccountMin { get; set; }
        [Column("[lowown]")]
        public int? OwnersDrawingAccountRangeMin { get; set; }
        [Column("[lowtax]")]
        public int? AfterTaxExpenseAccountMin { get; set; }
        [Column("[lowwip]")]
        public int? WIPAssetsAccountRangeMin { get; set; }
        /// <summary>
        /// An integer reference, not a Guid like Id.
        /// </summary>
        [Column("[lstlgr]")]
        public int? LastYearLedgerReferenceNum { get; set; }
        /// <summary>
        /// Typed as int? even though the name mentions a date, so it is read as a number.
        /// </summary>
        [Column("[vfydte]")]
        public int? VerifyDateOrPeriod { get; set; }
    }
}
