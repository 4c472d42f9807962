/*
 * Holds one distribution row of a posted invoice as a plain data object that Json.NET maps to and
 * from JSON. Each JSON key is set by a JsonProperty attribute and uses underscores, so the keys do
 * not match the C# property names. The class has no behaviour of its own. Reading and writing
 * happen in whatever code passes it to a Json.NET serializer, and the MaxLength limits are only
 * checked if a DataAnnotations validator is run on the object. Most members are left out of the
 * output when null, but the non-nullable flags, the sequence number, Invoice and Vendor are always
 * written.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.posted_invoices
{
    /// <summary>
    /// Amount, discount, retainage, tax, markup, unit, payment and deduction values are all
    /// strings. The class therefore does no arithmetic or rounding and keeps whatever text was
    /// supplied, and callers must parse these values before calculating with them. Dates, times and
    /// optional integers use nullable structs, so an absent key stays null instead of becoming a
    /// default value.
    /// </summary>
    public class DistributionsPostedInvoiceLineItem
    {
        /// <summary>
        /// The PropertyName is the wire key. Renaming the C# property is harmless, but changing
        /// PropertyName stops the field from matching the JSON. NullValueHandling.Ignore drops the
        /// key from the output when the value is null. MaxLength(25) is not enforced by Json.NET,
        /// so a longer string deserializes unchanged and is only rejected when validation runs.
        /// </summary>
        [JsonProperty(PropertyName = "Accounts_Payable_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string AccountsPayableAccount { get; set; }

        [JsonProperty(PropertyName = "Allocation_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string AllocationName { get; set; }

        /// <summary>
        /// Null and empty text behave differently here. A null Amount is left out of the output,
        /// while an empty string is written as an empty JSON string.
        /// </summary>
        [JsonProperty(PropertyName = "Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }

        [JsonProperty(PropertyName = "Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountPaid { get; set; }

        /// <summary>
        /// This is a non-nullable bool with no NullValueHandling, so it is always written. If the
        /// key is absent on read, the property stays false.
        /// </summary>
        [JsonProperty(PropertyName = "Approved")]
        public bool Approved { get; set; }

        [JsonProperty(PropertyName = "Authorization", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Authorization { get; set; }

        [JsonProperty(PropertyName = "Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BankAccount { get; set; }

        [JsonProperty(PropertyName = "Category", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category { get; set; }

        [JsonProperty(PropertyName = "Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Commitment { get; set; }

        [JsonProperty(PropertyName = "Commitment_Line_Item", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> CommitmentLineItem { get; set; }

        /// <summary>
        /// Like Approved, this flag is always written and defaults to false when the key is
        /// missing.
        /// </summary>
        [JsonProperty(PropertyName = "Completed")]
        public bool Completed { get; set; }

        [JsonProperty(PropertyName = "Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string CostCode { get; set; }

        [JsonProperty(PropertyName = "Credit_Card_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string CreditCardID { get; set; }

        /// <summary>
        /// Json.NET parses Date_Stamp using the date settings of the serializer in use. Null means
        /// there is no date, and the key is then not written.
        /// </summary>
        [JsonProperty(PropertyName = "Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<DateTime> DateStamp { get; set; }

        [JsonProperty(PropertyName = "Default_Payment_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string DefaultPaymentType { get; set; }

        [JsonProperty(PropertyName = "Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "Discount_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountLost { get; set; }

        [JsonProperty(PropertyName = "Discount_Offered", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountOffered { get; set; }

        [JsonProperty(PropertyName = "Discount_Taken", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountTaken { get; set; }

        [JsonProperty(PropertyName = "Dist_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string DistCode { get; set; }

        /// <summary>
        /// DistSeq is a plain int without Ignore, so it is always written. When the key is absent
        /// it defaults to 0, which cannot be told apart from a real sequence number of 0.
        /// </summary>
        [JsonProperty(PropertyName = "Dist_Seq")]
        public int DistSeq { get; set; }

        [JsonProperty(PropertyName = "Draw", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Draw { get; set; }

        [JsonProperty(PropertyName = "EQ_Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string EQCostCode { get; set; }

        [JsonProperty(PropertyName = "Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Equipment { get; set; }

        /// <summary>
        /// This is an always-written bool flag, like Approved.
        /// </summary>
        [JsonProperty(PropertyName = "Exempt_1099")]
        public bool Exempt1099 { get; set; }

        /// <summary>
        /// Expense_Account, Accounts_Payable_Account, Misc_Deduction_Credit_Acct and
        /// Retainage_Payable_Account share the same 25-character limit.
        /// </summary>
        [JsonProperty(PropertyName = "Expense_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string ExpenseAccount { get; set; }

        [JsonProperty(PropertyName = "Extra", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Extra { get; set; }

        /// <summary>
        /// This is an always-written bool flag that defaults to false when the key is missing.
        /// </summary>
        [JsonProperty(PropertyName = "Final_Lien_Waiver")]
        public bool FinalLienWaiver { get; set; }

        /// <summary>
        /// The C# name keeps the lowercase "for" from the key Included_for_Pmt. This flag is always
        /// written.
        /// </summary>
        [JsonProperty(PropertyName = "Included_for_Pmt")]
        public bool IncludedforPmt { get; set; }

        /// <summary>
        /// Invoice has no NullValueHandling.Ignore. Unless the serializer settings ignore nulls, a
        /// null Invoice is written as an explicit JSON null instead of being omitted.
        /// </summary>
        [JsonProperty(PropertyName = "Invoice")]
        [MaxLength(15)]
        public string Invoice { get; set; }

        [JsonProperty(PropertyName = "Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty(PropertyName = "Joint_Payee", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string JointPayee { get; set; }

        /// <summary>
        /// The JSON key has no underscore, unlike the other keys. It must stay exactly
        /// MeterOdometer to match.
        /// </summary>
        [JsonProperty(PropertyName = "MeterOdometer", NullValueHandling = NullValueHandling.Ignore)]
        public string MeterOdometer { get; set; }

        /// <summary>
        /// The miscellaneous deduction amounts and percent below are strings, like the other
        /// amounts. Nothing here checks that a deducted amount relates to its percent.
        /// </summary>
        [JsonProperty(PropertyName = "Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction { get; set; }

        [JsonProperty(PropertyName = "Misc_Deduction_Applied", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeductionApplied { get; set; }

        [JsonProperty(PropertyName = "Misc_Deduction_Credit_Acct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string MiscDeductionCreditAcct { get; set; }

        /// <summary>
        /// The key keeps the digit 2 inside the name (Misc_Deduction2_Deducted), so it differs from
        /// the Misc_Deduction key pattern.
        /// </summary>
        [JsonProperty(PropertyName = "Misc_Deduction2_Deducted", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2Deducted { get; set; }

        [JsonProperty(PropertyName = "Misc_Deduction2_Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2Percent { get; set; }

        [JsonProperty(PropertyName = "Misc_Entry_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string MiscEntry1 { get; set; }

        [JsonProperty(PropertyName = "Misc_Entry_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string MiscEntry2 { get; set; }

        [JsonProperty(PropertyName = "Misc_Entry_Units_1", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscEntryUnits1 { get; set; }

        [JsonProperty(PropertyName = "Misc_Entry_Units_2", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscEntryUnits2 { get; set; }

        /// <summary>
        /// The nullable int lets an unset hold status be omitted from the output instead of being
        /// written as 0. The class does not define the meaning of each value.
        /// </summary>
        [JsonProperty(PropertyName = "Onhold_Status", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> OnholdStatus { get; set; }

        [JsonProperty(PropertyName = "Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }

        /// <summary>
        /// This is a nullable date, so a missing charge date stays null and is not serialized.
        /// </summary>
        [JsonProperty(PropertyName = "PM_Charge_Date", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<DateTime> PMChargeDate { get; set; }

        [JsonProperty(PropertyName = "PM_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMChargeType { get; set; }

        /// <summary>
        /// PM_Chargeback is an always-written bool, even when every other PM_ field is null and
        /// omitted.
        /// </summary>
        [JsonProperty(PropertyName = "PM_Chargeback")]
        public bool PMChargeback { get; set; }

        [JsonProperty(PropertyName = "PM_Chargeback_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string PMChargebackDescription { get; set; }

        [JsonProperty(PropertyName = "PM_Item_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string PMItemID { get; set; }

        [JsonProperty(PropertyName = "PM_Lease", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string PMLease { get; set; }

        /// <summary>
        /// A missing revision number stays null, so it is not confused with revision 0.
        /// </summary>
        [JsonProperty(PropertyName = "PM_Lease_Revision_Num", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<int> PMLeaseRevisionNum { get; set; }

        [JsonProperty(PropertyName = "PM_Markup_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PMMarkupAmount { get; set; }

        [JsonProperty(PropertyName = "PM_Markup_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMMarkupChargeType { get; set; }

        [JsonProperty(PropertyName = "PM_Markup_Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string PMMarkupPercent { get; set; }

        [JsonProperty(PropertyName = "PM_Property", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMProperty { get; set; }

        [JsonProperty(PropertyName = "PM_Tenant", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMTenant { get; set; }

        [JsonProperty(PropertyName = "PM_Unit", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PMUnit { get; set; }

        /// <summary>
        /// The Pmt_ values are strings, and the class does not check them against Amount or
        /// Retainage.
        /// </summary>
        [JsonProperty(PropertyName = "Pmt_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtAmount { get; set; }

        [JsonProperty(PropertyName = "Pmt_Disc_to_Apply", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtDisctoApply { get; set; }

        [JsonProperty(PropertyName = "Pmt_Misc_Deduction_to_Deduct", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtMiscDeductiontoDeduct { get; set; }

        [JsonProperty(PropertyName = "Pmt_Retainage_to_Hold", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtRetainagetoHold { get; set; }

        [JsonProperty(PropertyName = "Pmt_Retainage_to_Pay", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtRetainagetoPay { get; set; }

        /// <summary>
        /// Lien waiver ids are strings with no MaxLength, so validation accepts any length for
        /// them.
        /// </summary>
        [JsonProperty(PropertyName = "Post_Cond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string PostCondLienWaiverId { get; set; }

        [JsonProperty(PropertyName = "Post_Uncond_Lien_Wvr_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string PostUncondLienWvrId { get; set; }

        [JsonProperty(PropertyName = "Retainage", NullValueHandling = NullValueHandling.Ignore)]
        public string Retainage { get; set; }

        [JsonProperty(PropertyName = "Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        public string RetainageHeld { get; set; }

        [JsonProperty(PropertyName = "Retainage_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string RetainagePaid { get; set; }

        [JsonProperty(PropertyName = "Retainage_Payable_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string RetainagePayableAccount { get; set; }

        /// <summary>
        /// Row_ID is capped at 36 characters. Like every MaxLength here, the cap only applies when
        /// validation runs.
        /// </summary>
        [JsonProperty(PropertyName = "Row_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string RowID { get; set; }

        /// <summary>
        /// Row_Version is kept as text of at most 20 characters. Nothing in this class compares
        /// versions or uses the value for concurrency checks.
        /// </summary>
        [JsonProperty(PropertyName = "Row_Version", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string RowVersion { get; set; }

        [JsonProperty(PropertyName = "Secondary_Vendor_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string SecondaryVendorId { get; set; }

        [JsonProperty(PropertyName = "Sel_Cond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string SelCondLienWaiverId { get; set; }

        [JsonProperty(PropertyName = "Sel_Uncond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Ignore)]
        public string SelUncondLienWaiverId { get; set; }

        [JsonProperty(PropertyName = "Standard_Item", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string StandardItem { get; set; }

        [JsonProperty(PropertyName = "Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Tax", NullValueHandling = NullValueHandling.Ignore)]
        public string Tax { get; set; }

        /// <summary>
        /// Tax_Group has one of the shortest limits here, at 6 characters, so values longer than
        /// that fail validation.
        /// </summary>
        [JsonProperty(PropertyName = "Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string TaxGroup { get; set; }

        [JsonProperty(PropertyName = "Tax_Liability", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxLiability { get; set; }

        [JsonProperty(PropertyName = "Tax_Liability_Accounted", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxLiabilityAccounted { get; set; }

        [JsonProperty(PropertyName = "Tax_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxPaid { get; set; }

        /// <summary>
        /// Time_Stamp is a TimeSpan kept separate from Date_Stamp. Json.NET writes it in TimeSpan
        /// text form, for example 14:30:00 for fourteen and a half hours, and reads the same form
        /// back.
        /// </summary>
        [JsonProperty(PropertyName = "Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public Nullable<TimeSpan> TimeStamp { get; set; }

        [JsonProperty(PropertyName = "Unit_Cost", NullValueHandling = NullValueHandling.Ignore)]
        public string UnitCost { get; set; }

        [JsonProperty(PropertyName = "Units", NullValueHandling = NullValueHandling.Ignore)]
        public string Units { get; set; }

        /// <summary>
        /// This is stored as opaque text with no length limit. The class does not interpret it.
        /// </summary>
        [JsonProperty(PropertyName = "Upgrade_Flags", NullValueHandling = NullValueHandling.Ignore)]
        public string UpgradeFlags { get; set; }

        /// <summary>
        /// Vendor, like Invoice, has no NullValueHandling.Ignore. Unless the serializer settings
        /// ignore nulls, it is written even when null. It is limited to 10 characters.
        /// </summary>
        [JsonProperty(PropertyName = "Vendor")]
        [MaxLength(10)]
        public string Vendor { get; set; }
    }
}
