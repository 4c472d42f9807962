/*
 * Holds one pay check's history as a flat record of nullable dates, strings and decimal amounts.
 * Every repeated item (hours, earnings, taxes, VolDeduct entries, add-ons, deductions and more) is
 * spread across fixed numbered properties, not kept in collections, so each group has a hard upper
 * count. The class has no behaviour of its own: values go in and out through auto-property setters
 * and getters. Any rule about how the numbered slots relate to each other, or how totals relate to
 * the amounts, is left to the code that fills and reads the record. CheckNumber and CheckType are
 * the only properties marked [UniqueIdentifier].
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Derives from SeltaZaBase, as CompanyInformation does. No setter checks its input, so a value
    /// is only tested against the attributes when some caller reads them.
    /// </summary>
    public class CheckHistory : SeltaZaBase
    {
        /// <summary>
        /// MaxLength from DataAnnotations is checked only when the object is validated, for example
        /// through Validator.TryValidateObject. Assigning a seven-character string here succeeds at
        /// once and fails later, at validation.
        /// </summary>
        [MaxLength(6)]
        [UniqueIdentifier]
        public string CheckNumber { get; set; }

        /// <summary>
        /// MaxLengthAttribute treats null as valid, and an empty string has length 0, so an unset
        /// or empty CheckType still passes this one-character limit.
        /// </summary>
        [MaxLength(1)]
        [UniqueIdentifier]
        public string CheckType { get; set; }
        /// <summary>
        /// These dates are nullable, unlike the decimal amounts below. A missing date stays null,
        /// while a missing amount cannot be told apart from a real 0.
        /// </summary>
        public DateTime? HistoryDateList1 { get; set; }
        public DateTime? HistoryDateList2 { get; set; }
        /// <summary>
        /// This is the third and last string with a length limit; every other string in the class
        /// accepts any length.
        /// </summary>
        [MaxLength(11)]
        public string EmployeeCode { get; set; }
        /// <summary>
        /// Hours have seven slots, HoursList1 to HoursList7. A source with an eighth hours value
        /// has nowhere to go unless a new property is added.
        /// </summary>
        [Precision(12, 2)]
        public decimal HoursList1 { get; set; }
        [Precision(12, 2)]
        public decimal HoursList2 { get; set; }
        [Precision(12, 2)]
        public decimal HoursList3 { get; set; }
        [Precision(12, 2)]
        public decimal HoursList4 { get; set; }
        [Precision(12, 2)]
        public decimal HoursList5 { get; set; }
        [Precision(12, 2)]
        public decimal HoursList6 { get; set; }
        [Precision(12, 2)]
        public decimal HoursList7 { get; set; }
        /// <summary>
        /// Earnings use sixteen slots, the longest run of numbered amounts in the class. Any slot
        /// that is never set keeps the decimal default of 0.
        /// </summary>
        [Precision(12, 2)]
        public decimal EarningsAmountList1 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList2 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList3 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList4 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList5 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList6 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList7 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList8 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList9 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList10 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList11 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList12 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList13 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList14 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList15 { get; set; }
        [Precision(12, 2)]
        public decimal EarningsAmountList16 { get; set; }
        /// <summary>
        /// There are eight employee tax slots here and six employer cost slots below. Code that
        /// walks one group cannot reuse the other's upper bound.
        /// </summary>
        [Precision(12, 2)]
        public decimal EmployeeTaxList1 { get; set; }
        [Precision(12, 2)]
        public decimal EmployeeTaxList2 { get; set; }
        [Precision(12, 2)]
        public decimal EmployeeTaxList3 { get; set; }
        [Precision(12, 2)]
        public decimal EmployeeTaxList4 { get; set; }
        [Precision(12, 2)]
        public decimal EmployeeTaxList5 { get; set; }
        [Precision(12, 2)]
        public decimal EmployeeTaxList6 { get; set; }
        [Precision(12, 2)]
        public decimal EmployeeTaxList7 { get; set; }
        [Precision(12, 2)]
        public decimal EmployeeTaxList8 { get; set; }
        [Precision(12, 2)]
        public decimal EmployerCostList1 { get; set; }
        [Precision(12, 2)]
        public decimal EmployerCostList2 { get; set; }
        [Precision(12, 2)]
        public decimal EmployerCostList3 { get; set; }
        [Precision(12, 2)]
        public decimal EmployerCostList4 { get; set; }
        [Precision(12, 2)]
        public decimal EmployerCostList5 { get; set; }
        [Precision(12, 2)]
        public decimal EmployerCostList6 { get; set; }
        /// <summary>
        /// The VolDeduct codes, amounts and flags form three groups of eight that share the
        /// suffixes 1 to 8. The class does nothing to keep them in step, so adding a ninth entry
        /// means adding a property to all three groups.
        /// </summary>
        public string VolDeductCodeList1 { get; set; }
        public string VolDeductCodeList2 { get; set; }
        public string VolDeductCodeList3 { get; set; }
        public string VolDeductCodeList4 { get; set; }
        public string VolDeductCodeList5 { get; set; }
        public string VolDeductCodeList6 { get; set; }
        public string VolDeductCodeList7 { get; set; }
        public string VolDeductCodeList8 { get; set; }
        /// <summary>
        /// When the filler keeps the suffixes aligned, this amount belongs to the VolDeductCodeList
        /// entry with the same number. A code that has no amount set reads 0 here.
        /// </summary>
        [Precision(12, 2)]
        public decimal VolDeductAmountList1 { get; set; }
        [Precision(12, 2)]
        public decimal VolDeductAmountList2 { get; set; }
        [Precision(12, 2)]
        public decimal VolDeductAmountList3 { get; set; }
        [Precision(12, 2)]
        public decimal VolDeductAmountList4 { get; set; }
        [Precision(12, 2)]
        public decimal VolDeductAmountList5 { get; set; }
        [Precision(12, 2)]
        public decimal VolDeductAmountList6 { get; set; }
        [Precision(12, 2)]
        public decimal VolDeductAmountList7 { get; set; }
        [Precision(12, 2)]
        public decimal VolDeductAmountList8 { get; set; }
        /// <summary>
        /// These are single totals, not slots. No code here checks that NetCheckAmount or
        /// GrossEarnings matches any sum of the numbered amounts, so a caller that needs that must
        /// compute it.
        /// </summary>
        [Precision(12, 2)]
        public decimal NetCheckAmount { get; set; }
        [Precision(12, 2)]
        public decimal GrossEarnings { get; set; }
        [Precision(12, 2)]
        public decimal UnionFringeAmount { get; set; }
        /// <summary>
        /// There are five state slots. Strings default to null, so an unfilled slot is null, not an
        /// empty string.
        /// </summary>
        public string EmployeeStateList1 { get; set; }
        public string EmployeeStateList2 { get; set; }
        public string EmployeeStateList3 { get; set; }
        public string EmployeeStateList4 { get; set; }
        public string EmployeeStateList5 { get; set; }
        [Precision(12, 2)]
        public decimal MedicareAmountList1 { get; set; }
        [Precision(12, 2)]
        public decimal MedicareAmountList2 { get; set; }
        /// <summary>
        /// Each flag is a string, not a bool, so any text is accepted and turning it into yes or no
        /// is left to the reader of the record.
        /// </summary>
        public string AutoDepositFlag { get; set; }
        public string VolDeductFlagList1 { get; set; }
        public string VolDeductFlagList2 { get; set; }
        public string VolDeductFlagList3 { get; set; }
        public string VolDeductFlagList4 { get; set; }
        public string VolDeductFlagList5 { get; set; }
        public string VolDeductFlagList6 { get; set; }
        public string VolDeductFlagList7 { get; set; }
        public string VolDeductFlagList8 { get; set; }
        /// <summary>
        /// Worker comp uses four slots, separate from the employer cost slots above.
        /// </summary>
        [Precision(12, 2)]
        public decimal TotalWorkerCompList1 { get; set; }
        [Precision(12, 2)]
        public decimal TotalWorkerCompList2 { get; set; }
        [Precision(12, 2)]
        public decimal TotalWorkerCompList3 { get; set; }
        [Precision(12, 2)]
        public decimal TotalWorkerCompList4 { get; set; }
        /// <summary>
        /// State, county and local taxable totals each have four slots, one fewer than the five
        /// EmployeeStateList slots, so the counts differ across these groups.
        /// </summary>
        [Precision(12, 2)]
        public decimal StateTaxableTotalList1 { get; set; }
        [Precision(12, 2)]
        public decimal StateTaxableTotalList2 { get; set; }
        [Precision(12, 2)]
        public decimal StateTaxableTotalList3 { get; set; }
        [Precision(12, 2)]
        public decimal StateTaxableTotalList4 { get; set; }
        [Precision(12, 2)] 
        public decimal SDIAmountList1 { get; set; }
        [Precision(12, 2)] 
        public decimal SDIAmountList2 { get; set; }
        /// <summary>
        /// This date is nullable like the history dates. PeriodNumber and DaysWorked below are
        /// decimals carrying the same Precision(12, 2) as the amounts, so a value such as 2.5 can
        /// be assigned to either.
        /// </summary>
        public DateTime? PeriodStartDate { get; set; }
        [Precision(12, 2)] 
        public decimal PeriodNumber { get; set; }
        [Precision(12, 2)] 
        public decimal DaysWorked { get; set; }
        public string BankAccountCode { get; set; }
        [Precision(12, 2)] 
        public decimal CountyTaxableTotalList1 { get; set; }
        [Precision(12, 2)] 
        public decimal CountyTaxableTotalList2 { get; set; }
        [Precision(12, 2)] 
        public decimal CountyTaxableTotalList3 { get; set; }
        [Precision(12, 2)] 
        public decimal CountyTaxableTotalList4 { get; set; }
        [Precision(12, 2)] 
        public decimal LocalTaxableTotalList1 { get; set; }
        [Precision(12, 2)] 
        public decimal LocalTaxableTotalList2 { get; set; }
        [Precision(12, 2)] 
        public decimal LocalTaxableTotalList3 { get; set; }
        [Precision(12, 2)] 
        public decimal LocalTaxableTotalList4 { get; set; }
        /// <summary>
        /// Davis-Bacon and prevailing wage hours have five slots each, with a single gross for each
        /// group after them. Nothing here ties those hours to their gross.
        /// </summary>
        [Precision(12, 2)] 
        public decimal DavisBaconHours1 { get; set; }
        [Precision(12, 2)] 
        public decimal DavisBaconHours2 { get; set; }
        [Precision(12, 2)] 
        public decimal DavisBaconHours3 { get; set; }
        [Precision(12, 2)] 
        public decimal DavisBaconHours4 { get; set; }
        [Precision(12, 2)] 
        public decimal DavisBaconHours5 { get; set; }
        [Precision(12, 2)] 
        public decimal PrevailingWageHours1 { get; set; }
        [Precision(12, 2)] 
        public decimal PrevailingWageHours2 { get; set; }
        [Precision(12, 2)] 
        public decimal PrevailingWageHours3 { get; set; }
        [Precision(12, 2)] 
        public decimal PrevailingWageHours4 { get; set; }
        [Precision(12, 2)] 
        public decimal PrevailingWageHours5 { get; set; }
        [Precision(12, 2)] 
        public decimal DavisBaconGross { get; set; }
        [Precision(12, 2)] 
        public decimal PrevailingWageGross { get; set; }
        public string CheckCostCenter { get; set; }
        /// <summary>
        /// These year-to-date totals are stored values, not computed from the current-check fields.
        /// Nothing in the class keeps them consistent with those fields.
        /// </summary>
        [Precision(12, 2)] 
        public decimal YTDGross { get; set; }
        [Precision(12, 2)] 
        public decimal YTDAddonTotal { get; set; }
        [Precision(12, 2)] 
        public decimal YTDTaxTotal { get; set; }
        [Precision(12, 2)] 
        public decimal YTDDeductionTotal { get; set; }
        [Precision(12, 2)] 
        public decimal YTDNet { get; set; }
        /// <summary>
        /// There are nine YTD tax slots, one more than the eight EmployeeTaxList slots. A matching
        /// suffix number therefore does not by itself pair a YTD tax with a current tax.
        /// </summary>
        [Precision(12, 2)] 
        public decimal YTDTaxList1 { get; set; }
        [Precision(12, 2)] 
        public decimal YTDTaxList2 { get; set; }
        [Precision(12, 2)] 
        public decimal YTDTaxList3 { get; set; }
        [Precision(12, 2)] 
        public decimal YTDTaxList4 { get; set; }
        [Precision(12, 2)] 
        public decimal YTDTaxList5 { get; set; }
        [Precision(12, 2)] 
        public decimal YTDTaxList6 { get; set; }
        [Precision(12, 2)] 
        public decimal YTDTaxList7 { get; set; }
        [Precision(12, 2)] 
        public decimal YTDTaxList8 { get; set; }
        [Precision(12, 2)] 
        public decimal YTDTaxList9 { get; set; }
        /// <summary>
        /// These six hour totals and balances are the only properties declared with Precision(12,
        /// 4) instead of (12, 2). Changing their attribute, or the attribute on the money fields,
        /// affects only that set.
        /// </summary>
        [Precision(12, 4)] 
        public decimal YTDVacHours { get; set; }
        [Precision(12, 4)] 
        public decimal YTDHolHours { get; set; }
        [Precision(12, 4)] 
        public decimal YTDSicHours { get; set; }
        [Precision(12, 4)] 
        public decimal VacHoursBal { get; set; }
        [Precision(12, 4)] 
        public decimal HolHoursBal { get; set; }
        [Precision(12, 4)] 
        public decimal SicHoursBal { get; set; }
        /// <summary>
        /// The employee's name and address are stored on the check record itself, as plain strings
        /// with no length limits.
        /// </summary>
        public string EmployeeName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        /// <summary>
        /// The filing status is text. FedExemptions is a decimal declared like the amounts, so a
        /// fractional value is accepted.
        /// </summary>
        public string FedFilingStatus { get; set; }
        [Precision(12, 2)] 
        public decimal FedExemptions { get; set; }
        /// <summary>
        /// Add-ons use three groups of twelve that share the suffixes 1 to 12: descriptions here,
        /// then current amounts, then YTD amounts.
        /// </summary>
        public string AddonDescList1 { get; set; }
        public string AddonDescList2 { get; set; }
        public string AddonDescList3 { get; set; }
        public string AddonDescList4 { get; set; }
        public string AddonDescList5 { get; set; }
        public string AddonDescList6 { get; set; }
        public string AddonDescList7 { get; set; }
        public string AddonDescList8 { get; set; }
        public string AddonDescList9 { get; set; }
        public string AddonDescList10 { get; set; }
        public string AddonDescList11 { get; set; }
        public string AddonDescList12 { get; set; }
        /// <summary>
        /// When aligned with the descriptions, the amount at suffix n belongs to AddonDescList n.
        /// An unset slot reads 0.
        /// </summary>
        [Precision(12, 2)] 
        public decimal AddonCurAmtList1 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList2 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList3 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList4 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList5 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList6 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList7 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList8 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList9 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList10 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList11 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonCurAmtList12 { get; set; }
        /// <summary>
        /// The year-to-date add-on amounts sit in separate slots, so a current amount and its YTD
        /// amount are both set by the filler.
        /// </summary>
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList1 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList2 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList3 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList4 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList5 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList6 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList7 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList8 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList9 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList10 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList11 { get; set; }
        [Precision(12, 2)] 
        public decimal AddonYTDAmtList12 { get; set; }
        /// <summary>
        /// Deductions follow the add-on layout, with twelve descriptions, current amounts and YTD
        /// amounts each. These slots are separate from the eight VolDeduct slots above.
        /// </summary>
        public string DeductDescList1 { get; set; }
        public string DeductDescList2 { get; set; }
        public string DeductDescList3 { get; set; }
        public string DeductDescList4 { get; set; }
        public string DeductDescList5 { get; set; }
        public string DeductDescList6 { get; set; }
        public string DeductDescList7 { get; set; }
        public string DeductDescList8 { get; set; }
        public string DeductDescList9 { get; set; }
        public string DeductDescList10 { get; set; }
        public string DeductDescList11 { get; set; }
        public string DeductDescList12 { get; set; }
        /// <summary>
        /// An unset current deduction reads 0, the same as a zero deduction.
        /// </summary>
        [Precision(12, 2)] 
        public decimal DeductCurAmtList1 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList2 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList3 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList4 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList5 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList6 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList7 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList8 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList9 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList10 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList11 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductCurAmtList12 { get; set; }
        /// <summary>
        /// Year-to-date deduction amounts, stored alongside the current ones with the same twelve
        /// suffixes.
        /// </summary>
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList1 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList2 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList3 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList4 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList5 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList6 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList7 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList8 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList9 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList10 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList11 { get; set; }
        [Precision(12, 2)] 
        public decimal DeductYTDAmtList12 { get; set; }
        /// <summary>
        /// These two trailing strings have no attributes. Like every other string here, they stay
        /// null until set.
        /// </summary>
        public string EntityCode { get; set; }
        public string PayCycleMessage { get; set; }
    }
}
