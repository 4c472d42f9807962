/*
 * Maps one row of the eqpmnt table to an object through Table and Column attributes. IdNum is a
 * Guid; every other property is a string, so dates, rates, hours, miles and amounts are held as
 * text and need parsing before use. There is no behaviour here, no methods, defaults or
 * validation, and the string properties start as null. Several property names differ from their
 * columns, for example Desc maps to eqpnme and Name to shtnme, so check the attribute when
 * matching a property to a column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("[eqpmnt]")]
    public class Equipment
    {
        /// <summary>
        /// IdNum on _idnum is the only non-string property; as a non-nullable Guid it holds
        /// Guid.Empty until set, never null.
        /// </summary>
        [Column("[_idnum]")]
        public Guid IdNum { get; set; }

        /// <summary>
        /// Recnum and IdNum are independent properties; nothing in this class keeps them in step.
        /// </summary>
        [Column("[recnum]")]
        public string Recnum { get; set; }

        [Column("[eqpnme]")]
        public string Desc { get; set; }

        [Column("[shtnme]")]
        public string Name { get; set; }

        [Column("[srlnum]")]
        public string SerialNumber { get; set; }

        [Column("[licnum]")]
        public string LicenseNumber { get; set; }

        [Column("[pucnum]")]
        public string PUCNumber { get; set; }

        [Column("[lonnum]")]
        public string LoanNumber { get; set; }

        [Column("[lender]")]
        public string LenderRef { get; set; }

        [Column("[pchdte]")]
        public string PurchasedDate { get; set; }

        /// <summary>
        /// NextDueDate, like PurchasedDate, LastPostedDate and the beginning and ending dates
        /// further down, is text, so ordering or date arithmetic requires parsing first.
        /// </summary>
        [Column("[nxtpay]")]
        public string NextDueDate { get; set; }

        [Column("[lontyp]")]
        public string LoanType { get; set; }

        [Column("[intrte]")]
        public string LoanInterestRate { get; set; }

        [Column("[paymnt]")]
        public string LoanPaymentAmount { get; set; }

        [Column("[deprte]")]
        public string MonthlyDepreciationAmount { get; set; }

        [Column("[depact]")]
        public string DepreciationAccountRef { get; set; }

        [Column("[intact]")]
        public string InterestAccountRef { get; set; }

        [Column("[depmnt]")]
        public string DepartmentRef { get; set; }

        [Column("[usrdf1]")]
        public string UserDefined1 { get; set; }

        [Column("[usrdf2]")]
        public string UserDefined2 { get; set; }

        [Column("[lstloc]")]
        public string LastLocation { get; set; }

        /// <summary>
        /// Rates come in three states, operated, standby and idle, each with a billing and a cost
        /// column, six in all; the same three states recur in the daily, weekly and monthly billing
        /// rates further down.
        /// </summary>
        [Column("[oprbll]")]
        public string OperatedBillingRate { get; set; }

        [Column("[oprcst]")]
        public string OperatedCostRate { get; set; }

        [Column("[stbbll]")]
        public string StandbyBillingRate { get; set; }

        [Column("[stbcst]")]
        public string StandbyCostRate { get; set; }

        [Column("[idlbll]")]
        public string IdleBillingRate { get; set; }

        [Column("[idlcst]")]
        public string IdleCostRate { get; set; }

        /// <summary>
        /// TotalHours and TotalMiles map to ttlhrs and ttlmls; AcquisitionTotalHours and
        /// AcquisitionTotalMiles at the end are separate columns (orghrs and orgmls), and nothing
        /// in this class derives one pair from the other.
        /// </summary>
        [Column("[ttlhrs]")]
        public string TotalHours { get; set; }

        [Column("[ttlmls]")]
        public string TotalMiles { get; set; }

        [Column("[eqptyp]")]
        public string EquipmentTypeRef { get; set; }

        [Column("[strdte]")]
        public string BeginningDate { get; set; }

        [Column("[enddte]")]
        public string EndingDate { get; set; }

        [Column("[strval]")]
        public string BeginningValueAmount { get; set; }

        [Column("[endval]")]
        public string EndingValueAmount { get; set; }

        [Column("[insrnc]")]
        public string InsuranceAmount { get; set; }

        [Column("[financ]")]
        public string LoanInterestAmount { get; set; }

        [Column("[taxlic]")]
        public string TaxLicenseFeesAmount { get; set; }

        [Column("[inspct]")]
        public string InspectionAmount { get; set; }

        [Column("[ovrhed]")]
        public string OverhaulAmount { get; set; }

        [Column("[storag]")]
        public string StorangeAmount { get; set; }

        [Column("[cstcap]")]
        public string InvestedCapitalAmount { get; set; }

        [Column("[othcst]")]
        public string MiscellaneousAmount { get; set; }

        /// <summary>
        /// Unit and EstimatedUse sit with the per-unit cost amounts that follow (fuel, tires,
        /// miscellaneous); all are text, so any calculation combining them must parse each value
        /// first.
        /// </summary>
        [Column("[unttyp]")]
        public string Unit { get; set; }

        [Column("[estuse]")]
        public string EstimatedUse { get; set; }

        [Column("[fuloil]")]
        public string FuelUnitCostAmount { get; set; }

        [Column("[csttir]")]
        public string TiresUnitCostAmount { get; set; }

        [Column("[mntcst]")]
        public string MiscellaneousUnitCostAmount { get; set; }

        [Column("[othopr]")]
        public string OtherAmount { get; set; }

        [Column("[lstpst]")]
        public string LastPostedDate { get; set; }

        [Column("[ntetxt]")]
        public string Memo { get; set; }

        [Column("[imgfle]")]
        public string ImageFile { get; set; }

        [Column("[fluchg]")]
        public string FluidChangeAmount { get; set; }

        [Column("[minrpr]")]
        public string MinorRepairAmount { get; set; }

        [Column("[oilchg]")]
        public string OilChangeAmount { get; set; }

        /// <summary>
        /// Billing rates by day, week and month form a three-by-three grid: prefixes dy, wk and mt
        /// give the period, and suffixes opbl, stbl and idbl give operated, standby and idle. Only
        /// billing rates exist per period; the cost rates above have no daily, weekly or monthly
        /// counterparts.
        /// </summary>
        [Column("[moblbl]")]
        public string MobilizationBillingRate { get; set; }

        [Column("[dyopbl]")]
        public string DailyOperatedBillingRate { get; set; }

        [Column("[dystbl]")]
        public string DailyStandbyBillingRate { get; set; }

        [Column("[dyidbl]")]
        public string DailyIdleBillingRate { get; set; }

        [Column("[wkopbl]")]
        public string WeeklyOperatedBillingRate { get; set; }

        [Column("[wkstbl]")]
        public string WeeklyStandbyBillingRate { get; set; }

        [Column("[wkidbl]")]
        public string WeeklyIdleBillingRate { get; set; }

        [Column("[mtopbl]")]
        public string MonthlyOperatedBillingRate { get; set; }

        [Column("[mtstbl]")]
        public string MonthlyStandbyBillingRate { get; set; }

        [Column("[mtidbl]")]
        public string MonthlyIdleBillingRate { get; set; }

        [Column("[status]")]
        public string EquipmentStatus { get; set; }

        [Column("[orghrs]")]
        public string AcquisitionTotalHours { get; set; }

        [Column("[orgmls]")]
        public string AcquisitionTotalMiles { get; set; }
    }
}
