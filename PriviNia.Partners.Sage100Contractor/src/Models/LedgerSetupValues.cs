/*
 * Ledger setup entity holding one value per setting: posting account numbers for payroll,
 * discounts, taxes, finance charges, equipment and freight, the dedicated accounts, the current
 * period and fiscal year end, and paired minimum and maximum account numbers per account category.
 * Every field is nullable, so any setting may be absent and readers must handle null. The class
 * only stores these values and computes or checks nothing itself.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// GL can switch to different versions (BudgetVersion) but the base always remains on Version 0
    /// </summary>
    public class LedgerSetupValues : Sage100ContractorBase
    {

        /// <summary>
        /// Account settings are bare int account numbers with no ForeignKey to LedgerAccount, so
        /// matching them to accounts is left to the caller.
        /// </summary>
        public int? WorkersCompPostingAcct { get; set; }
        public int? DiscountsEarnedPostingAcct { get; set; }
        public int? HoldbackPayable { get; set; }
        public int? POSalesTaxExpPostSubAcct { get; set; }
        public int? POSalesExpPostingAcct { get; set; }
        public int? DiscountsGivenPostingAcct { get; set; }
        public int? RetainedEarningsPostingAcct { get; set; }
        public int? FinanceChargesPostingAcct { get; set; }
        public int? HoldbackDue { get; set; }
        public int? SalesTaxPayablePostingAcct { get; set; }
        public int? WIPPayrollPostingAcct { get; set; }
        public int? CurrentPeriod { get; set; }
        /// <summary>
        /// These dedicated account settings are separate from the job-specific DedicatedAccount
        /// entity, and nothing here links the two.
        /// </summary>
        public int? DedicatedAPAccount { get; set; }
        public int? DedicatedARAccount { get; set; }
        public int? DedicatedSRAccount { get; set; }
        public int? DedicatedEquipmentDeprcAcct { get; set; }
        public int? DedicatedEquipmentAssetsAcct { get; set; }
        public int? DedicatedInventoryAccount { get; set; }
        public int? DedicatedEquipmentLoansAcct { get; set; }
        public int? DefaultAccountImpPayrollClc { get; set; }
        public int? EquipmentJobCostPostingAcct { get; set; }
        public int? EquipmentRepairPostingAcct { get; set; }
        public int? EquipmentRevenuePostingAcct { get; set; }
        /// <summary>
        /// When the FY ends
        /// </summary>
        public DateTime? FiscalYearEndDate { get; set; }
        public int? FreightOrVarDirectCostAcct { get; set; }
        public int? FreightOrVarDirectCostSubAcct { get; set; }
        public int? FreightOrVarOverheadCostAcct { get; set; }
        public int? FreightOrVarOverheadCostSubAc { get; set; }
        public int? FreightOrVarWIPCostPostAcct { get; set; }
        /// <summary>
        /// Each Max below pairs with the Min of the same category further down; nothing here checks
        /// that Min is at most Max or that ranges do not overlap.
        /// </summary>
        public int? AdminExpenseAccountMax { get; set; }
        public int? CurrentAssetsAccountRangeMax { get; set; }
        public int? CashAccountRangeMax { get; set; }
        public int? CurrentLiabilitiesAccountMax { get; set; }
        public int? DirectExpenseAccountRangeMax { get; set; }
        public int? AccumDeprAccountRangeMax { get; set; }
        public int? EquipOrShopExpenseAccountMax { get; set; }
        public int? EquityAccountRangeMax { get; set; }
        public int? FixedAssetsAccountRangeMax { get; set; }
        public int? OtherIncomeAccountRangeMax { get; set; }
        public int? AccountRangeMax { get; set; }
        public int? LongTermLiabAccountMax { get; set; }
        public int? OperatingIncomeAccountMax { get; set; }
        public int? OtherAssetsAccountRangeMax { get; set; }
        public int? OverheadExpenseAccountMax { get; set; }
        public int? OwnersDrawingAccountRangeMax { get; set; }
        public int? AfterTaxExpenseAccountMax { get; set; }
        public int? WIPAssetsAccountRangeMax { get; set; }
        /// <summary>
        /// InventoryValuationMethod is an int code, and this class defines none of its values.
        /// </summary>
        public int? InventoryValuationMethod { get; set; }
        public int? InventoryOffsetAccount { get; set; }
        /// <summary>
        /// Comparing an account number against a pair, such as 1050 against a Min of 1000 and a Max
        /// of 1099, needs both bounds set; in C# 1050 &gt;= null is false, so a null bound excludes
        /// every number.
        /// </summary>
        public int? AdminExpenseAccountMin { get; set; }
        public int? CurrentAssetsAccountRangeMin { get; set; }
        public int? CashAccountRangeMin { get; set; }
        public int? CurrentLiabilitiesAccountMin { get; set; }
        public int? DirectExpenseAccountRangeMin { get; set; }
        public int? AccumDeprAccountRangeMin { get; set; }
        public int? EquipOrShopExpenseAccountMin { get; set; }
        public int? EquityAccountRangeMin { get; set; }
        public int? FixedAssetsAccountRangeMin { get; set; }
        public int? OtherIncomeAccountRangeMin { get; set; }
        public int? AccountRangeMin { get; set; }
        public int? LongTermLiabAccountMin { get; set; }
        public int? OperatingIncomeAccountMin { get; set; }
        public int? OtherAssetsAccountRangeMin { get; set; }
        public int? OverheadExpenseAccountMin { get; set; }
        public int? OwnersDrawingAccountRangeMin { get; set; }
        public int? AfterTaxExpenseAccountMin { get; set; }
        public int? WIPAssetsAccountRangeMin { get; set; }
        public int? LastYearLedgerReferenceNum { get; set; }

        /// <summary>
        /// When posting journalEntries when this is validated it only allows one active period or date period at a time.
        /// </summary>
        public int? VerifyDateOrPeriod { get; set; }
    }
}
