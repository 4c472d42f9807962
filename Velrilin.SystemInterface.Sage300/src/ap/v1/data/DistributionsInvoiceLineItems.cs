/*
 * Holds one invoice distribution line as a flat Newtonsoft.Json record, mapping each property to
 * an underscore-separated JSON key through JsonProperty. Most members are skipped when null, so
 * serialized output carries only the fields that were set, while a small group of flags and keys
 * is always written. Amounts, units, percentages and several identifiers are carried as text
 * rather than numbers, so no parsing, rounding or culture handling happens in this class. The
 * MaxLength limits take effect only when the object goes through DataAnnotations validation; the
 * JSON serializer neither checks nor truncates them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data
{
    /// <summary>
    /// There is no constructor or logic, so a new instance has every string and nullable member
    /// null, every bool false and DistSeq 0. With default serializer settings, serializing a fresh
    /// instance emits only nine keys: Approved, Completed, Dist_Seq, Exempt_1099,
    /// Final_Lien_Waiver, Included_for_Pmt, Invoice, PM_Chargeback and Vendor, the nullable ones
    /// among them as null.
    /// </summary>
    public class DistributionsInvoiceLineItems
    {
        /// <summary>
        /// Members marked with NullValueHandling.Ignore, like this one, are left out of the output
        /// when null, and a JSON null read into them is skipped, leaving the property as it was.
        /// MaxLength(25) flags a 26-character account string only during DataAnnotations
        /// validation, and a null value always passes that check.
        /// </summary>
        [JsonProperty("Accounts_Payable_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string AccountsPayableAccount { get; set; }

        [JsonProperty("Allocation_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string AllocationName { get; set; }

        /// <summary>
        /// Money fields such as this one are strings, so an amount of 1250.00 is sent as the JSON
        /// string "1250.00", and any arithmetic needs the caller to parse it first.
        /// </summary>
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }

        [JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountPaid { get; set; }

        /// <summary>
        /// This is a non-nullable bool without null skipping, so with default settings it is always
        /// written, as false when never set, and an incoming value has to be true or false.
        /// </summary>
        [JsonProperty("Approved")]
        public bool Approved { get; set; }

        [JsonProperty("Authorization", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Authorization { get; set; }

        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BankAccount { get; set; }

        [JsonProperty("Category", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category { get; set; }

        [JsonProperty("Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Commitment { get; set; }

        /// <summary>
        /// Nullable, so an unset line reference is omitted instead of being sent as 0.
        /// </summary>
        [JsonProperty("Commitment_Line_Item", NullValueHandling = NullValueHandling.Ignore)]
        public int? CommitmentLineItem { get; set; }

        [JsonProperty("Completed")]
        public bool Completed { get; set; }

        [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string CostCode { get; set; }

        [JsonProperty("Credit_Card_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string CreditCardId { get; set; }

        /// <summary>
        /// Date and time of the stamp are held separately, with a DateTime? here and a TimeSpan? in
        /// TimeStamp, and each is omitted on its own when null.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        [JsonProperty("Default_Payment_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string DefaultPaymentType { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Discount_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountLost { get; set; }

        [JsonProperty("Discount_Offered", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountOffered { get; set; }

        [JsonProperty("Discount_Taken", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountTaken { get; set; }

        [JsonProperty("Dist_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string DistCode { get; set; }

        /// <summary>
        /// This is a plain int with no null skipping, so it is always written and an unset sequence
        /// goes out as 0.
        /// </summary>
        [JsonProperty("Dist_Seq")]
        public int DistSeq { get; set; }

        [JsonProperty("Draw", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Draw { get; set; }

        [JsonProperty("EQ_Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string EqCostCode { get; set; }

        [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Equipment { get; set; }

        /// <summary>
        /// Unlike the other optional members, this has no null skipping, so with default settings
        /// an unset value is written explicitly as "Exempt_1099": null rather than being left out.
        /// </summary>
        [JsonProperty("Exempt_1099")]
        public bool? Exempt1099 { get; set; }

        /// <summary>
        /// The expense, accounts-payable, misc-deduction credit and retainage-payable account
        /// fields all share the 25-character validation limit, while BankAccount allows 10.
        /// </summary>
        [JsonProperty("Expense_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string ExpenseAccount { get; set; }

        [JsonProperty("Extra", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Extra { get; set; }

        [JsonProperty("Final_Lien_Waiver")]
        public bool FinalLienWaiver { get; set; }

        /// <summary>
        /// This is a non-nullable bool, so it is always emitted and is false unless set.
        /// </summary>
        [JsonProperty("Included_for_Pmt")]
        public bool IncludedforPmt { get; set; }

        /// <summary>
        /// Invoice and Vendor are the only strings here without null skipping, so with default
        /// settings they are written even when unset, as null. Their limits of 15 and 10 characters
        /// apply only under DataAnnotations validation.
        /// </summary>
        [JsonProperty("Invoice")]
        [MaxLength(15)]
        public string Invoice { get; set; }

        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("Joint_Payee", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string JointPayee { get; set; }

        [JsonProperty("MeterOdometer", NullValueHandling = NullValueHandling.Ignore)]
        public string MeterOdometer { get; set; }

        [JsonProperty("Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction { get; set; }

        [JsonProperty("Misc_Deduction_Applied", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeductionApplied { get; set; }

        [JsonProperty("Misc_Deduction_Credit_Acct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string MiscDeductionCreditAcct { get; set; }

        [JsonProperty("Misc_Deduction2_Deducted", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2Deducted { get; set; }

        [JsonProperty("Misc_Deduction2_Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2Percent { get; set; }

        [JsonProperty("Misc_Entry_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string MiscEntry1 { get; set; }

        [JsonProperty("Misc_Entry_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string MiscEntry2 { get; set; }

        [JsonProperty("Misc_Entry_Units_1", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscEntryUnits1 { get; set; }

        [JsonProperty("Misc_Entry_Units_2", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscEntryUnits2 { get; set; }

        /// <summary>
        /// The on-hold status is a nullable integer code, so it is omitted when unset rather than
        /// sent as 0.
        /// </summary>
        [JsonProperty("Onhold_Status", NullValueHandling = NullValueHandling.Ignore)]
        public int? OnholdStatus { get; set; }

        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }

        [JsonProperty("PM_Charge_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PmChargeDate { get; set; }

        [JsonProperty("PM_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PmChargeType { get; set; }

        /// <summary>
        /// This is a non-nullable bool without null skipping, so it is always present in the output
        /// and false by default.
        /// </summary>
        [JsonProperty("PM_Chargeback")]
        public bool PmChargeback { get; set; }

        [JsonProperty("PM_Chargeback_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string PmChargebackDescription { get; set; }

        [JsonProperty("PM_Item_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string PmItemId { get; set; }

        [JsonProperty("PM_Lease", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string PmLease { get; set; }

        [JsonProperty("PM_Lease_Revision_Num", NullValueHandling = NullValueHandling.Ignore)]
        public int? PmLeaseRevisionNum { get; set; }

        [JsonProperty("PM_Markup_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PmMarkupAmount { get; set; }

        [JsonProperty("PM_Markup_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PmMarkupChargeType { get; set; }

        [JsonProperty("PM_Markup_Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string PmMarkupPercent { get; set; }

        [JsonProperty("PM_Property", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PmProperty { get; set; }

        [JsonProperty("PM_Tenant", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PmTenant { get; set; }

        [JsonProperty("PM_Unit", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PmUnit { get; set; }

        [JsonProperty("Pmt_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtAmount { get; set; }

        [JsonProperty("Pmt_Disc_to_Apply", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtDisctoApply { get; set; }

        [JsonProperty("Pmt_Misc_Deduction_to_Deduct", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtMiscDeductiontoDeduct { get; set; }

        [JsonProperty("Pmt_Retainage_to_Hold", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtRetainagetoHold { get; set; }

        [JsonProperty("Pmt_Retainage_to_Pay", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtRetainagetoPay { get; set; }

        /// <summary>
        /// Lien-waiver ids are strings, so they are passed through exactly as given, including any
        /// leading zeros.
        /// </summary>
        [JsonProperty("Post_Cond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string PostCondLienWaiverId { get; set; }

        [JsonProperty("Post_Uncond_Lien_Wvr_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string PostUncondLienWvrId { get; set; }

        [JsonProperty("Retainage", NullValueHandling = NullValueHandling.Ignore)]
        public string Retainage { get; set; }

        [JsonProperty("Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        public string RetainageHeld { get; set; }

        [JsonProperty("Retainage_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string RetainagePaid { get; set; }

        [JsonProperty("Retainage_Payable_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string RetainagePayableAccount { get; set; }

        [JsonProperty("Secondary_Vendor_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string SecondaryVendorId { get; set; }

        [JsonProperty("Sel_Cond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string SelCondLienWaiverId { get; set; }

        [JsonProperty("Sel_Uncond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string SelUncondLienWaiverId { get; set; }

        [JsonProperty("Standard_Item", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string StandardItem { get; set; }

        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }

        [JsonProperty("Tax", NullValueHandling = NullValueHandling.Ignore)]
        public string Tax { get; set; }

        [JsonProperty("Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string TaxGroup { get; set; }

        [JsonProperty("Tax_Liability", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxLiability { get; set; }

        [JsonProperty("Tax_Liability_Accounted", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxLiabilityAccounted { get; set; }

        [JsonProperty("Tax_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxPaid { get; set; }

        /// <summary>
        /// Newtonsoft writes a TimeSpan in its text form, so a stamp of 13 hours 5 minutes goes out
        /// as "13:05:00", and null leaves the key out.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

        [JsonProperty("Unit_Cost", NullValueHandling = NullValueHandling.Ignore)]
        public string UnitCost { get; set; }

        [JsonProperty("Units", NullValueHandling = NullValueHandling.Ignore)]
        public string Units { get; set; }

        [JsonProperty("Upgrade_Flags", NullValueHandling = NullValueHandling.Ignore)]
        public string UpgradeFlags { get; set; }

        [JsonProperty("Vendor")]
        [MaxLength(10)]
        public string Vendor { get; set; }
    }
}
