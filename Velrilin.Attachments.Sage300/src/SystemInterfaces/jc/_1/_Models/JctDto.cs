/*
 * Holds one transaction record in the form exchanged as JSON. Each C# property is bound to an
 * underscore-separated key through its JsonProperty name, so the string in the attribute, not the
 * property name, is the wire contract. Most members are nullable and ignore nulls, so a serialized
 * object carries only the fields that were set. Billed, Category, Cost_Code, Deposit_Adjustment,
 * Extra, Job, Run, Sequence and Transaction_Type have no such setting and are always written.
 * Amounts and several index and ID fields pass through DecimalConverter. The MaxLength limits are
 * metadata that the serializer does not check.
 */
using System;
using Newtonsoft.Json;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    /// <summary>
    /// Every property has a public getter and setter, and the class has no constructor or logic of
    /// its own. Any required-field or length checking must therefore happen in the code that builds
    /// or reads the object.
    /// </summary>
    public class JctDto
    {
        /// <summary>
        /// No converter is attached to the DateTime? fields. The text formats they accept and
        /// produce depend on the JsonSerializerSettings in use, for example the DateParseHandling
        /// and DateFormatString settings.
        /// </summary>
        [JsonProperty("Accounting_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AccountingDate { get; set; }

        /// <summary>
        /// The index fields, such as this one, CCOD_Index, Change_Order_Index and
        /// Commitment_CO_Index, are typed decimal and go through DecimalConverter. The int? fields,
        /// such as Adjustment_ID, Check and GL_Journal, use the serializer's default integer
        /// handling.
        /// </summary>
        [JsonProperty("Addon_Index", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? AddonIndex { get; set; }

        [JsonProperty("Adjustment_ID", NullValueHandling = NullValueHandling.Ignore)]
        public int? AdjustmentID { get; set; }

        [JsonProperty("Adjustment_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string AdjustmentType { get; set; }

        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }

        [JsonProperty("Amount_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string AmountType { get; set; }

        /// <summary>
        /// AP_Payment_ID is a decimal through DecimalConverter, while Adjustment_ID above is an
        /// int?. Code that compares or copies IDs between these two kinds of field has to convert
        /// between the types.
        /// </summary>
        [JsonProperty("AP_Payment_ID", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? APPaymentID { get; set; }

        [JsonProperty("Application_of_Origin", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string ApplicationofOrigin { get; set; }

        [JsonProperty("AR_Invoice", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string ARInvoice { get; set; }

        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BankAccount { get; set; }

        [JsonProperty("Batch", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Batch { get; set; }

        /// <summary>
        /// Billed is a non-nullable bool without null handling. It is always written, and a missing
        /// key on input leaves it false, so a missing key and an explicit false look the same after
        /// reading.
        /// </summary>
        [JsonProperty("Billed")]
        public bool Billed { get; set; }

        [JsonProperty("Cash_Receipt_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string CashReceiptID { get; set; }

        /// <summary>
        /// Category, Cost_Code, Extra, Job and Transaction_Type are strings without
        /// NullValueHandling.Ignore. A null value in any of them is serialized as an explicit JSON
        /// null rather than being left out.
        /// </summary>
        [JsonProperty("Category")]
        [MaxLength(3)]
        public string Category { get; set; }

        [JsonProperty("CCOD_Index", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CCODIndex { get; set; }

        [JsonProperty("Change_Order", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(5)]
        public string ChangeOrder { get; set; }

        [JsonProperty("Change_Order_Index", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ChangeOrderIndex { get; set; }

        [JsonProperty("Change_Request_Detail_Index", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ChangeRequestDetailIndex { get; set; }

        [JsonProperty("Change_Request_Index", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ChangeRequestIndex { get; set; }

        [JsonProperty("Check", NullValueHandling = NullValueHandling.Ignore)]
        public int? Check { get; set; }

        [JsonProperty("Check_Sequence", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CheckSequence { get; set; }

        [JsonProperty("Chg_Mgmt_Ref_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string ChgMgmtRef1 { get; set; }

        [JsonProperty("Chg_Mgmt_Ref_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string ChgMgmtRef2 { get; set; }

        /// <summary>
        /// The 260-character limit, like every MaxLength in this class, only matters where
        /// something reads the attribute and validates against it.
        /// </summary>
        [JsonProperty("Chg_Mgmt_URL", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(260)]
        public string ChgMgmtURL { get; set; }

        [JsonProperty("Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Commitment { get; set; }

        [JsonProperty("Commitment_CO", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string CommitmentCO { get; set; }

        [JsonProperty("Commitment_CO_Index", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentCOIndex { get; set; }

        [JsonProperty("Commitment_Line_Item", NullValueHandling = NullValueHandling.Ignore)]
        public int? CommitmentLineItem { get; set; }

        [JsonProperty("Commitment_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string CommitmentType { get; set; }

        [JsonProperty("Contract", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Contract { get; set; }

        /// <summary>
        /// Cost_Code keeps the underscore in its C# name, unlike most members. The serializer uses
        /// only the JSON key, so renaming the property changes C# callers but not the wire format.
        /// </summary>
        [JsonProperty("Cost_Code")]
        [MaxLength(12)]
        public string Cost_Code { get; set; }

        [JsonProperty("Credit_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CreditAccount { get; set; }

        [JsonProperty("Credit_Account_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CreditAccount2 { get; set; }

        [JsonProperty("Customer", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Customer { get; set; }

        [JsonProperty("Customer_Check", NullValueHandling = NullValueHandling.Ignore)]
        public int? CustomerCheck { get; set; }

        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        [JsonProperty("Debit_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string DebitAccount { get; set; }

        [JsonProperty("Debit_Account_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string DebitAccount2 { get; set; }

        /// <summary>
        /// DepositAdjustment behaves like Billed. It is always serialized, and it defaults to false
        /// when the key is missing on input.
        /// </summary>
        [JsonProperty("Deposit_Adjustment")]
        public bool DepositAdjustment { get; set; }

        [JsonProperty("Deposit_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DepositDate { get; set; }

        [JsonProperty("Deposit_Id", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string DepositId { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Dist_Sequence", NullValueHandling = NullValueHandling.Ignore)]
        public int? DistSequence { get; set; }

        [JsonProperty("DP_Original_Location", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string DPOriginalLocation { get; set; }

        /// <summary>
        /// DP_Run_Number is a decimal, while the Run property further down is a plain int. The two
        /// do not share a type, so moving a value from one to the other needs an explicit
        /// conversion.
        /// </summary>
        [JsonProperty("DP_Run_Number", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? DPRunNumber { get; set; }

        [JsonProperty("DP_Sequence", NullValueHandling = NullValueHandling.Ignore)]
        public int? DPSequence { get; set; }

        [JsonProperty("Draw", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Draw { get; set; }

        [JsonProperty("Employee", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Employee { get; set; }

        [JsonProperty("EQ_Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string EQCostCode { get; set; }

        [JsonProperty("Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Equipment { get; set; }

        [JsonProperty("Equipment_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(5)]
        public string EquipmentType { get; set; }

        [JsonProperty("Extra")]
        [MaxLength(10)]
        public string Extra { get; set; }

        [JsonProperty("Fringe_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string FringeID { get; set; }

        [JsonProperty("GL_Journal", NullValueHandling = NullValueHandling.Ignore)]
        public int? GLJournal { get; set; }

        [JsonProperty("Invoice", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Invoice { get; set; }

        [JsonProperty("Item", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Item { get; set; }

        [JsonProperty("Job")]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("Noncosted_Tax", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NoncostedTax { get; set; }

        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }

        [JsonProperty("Original_Source", NullValueHandling = NullValueHandling.Ignore)]
        public int? OriginalSource { get; set; }

        [JsonProperty("Paid_Secondary_Vendor_Id", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PaidSecondaryVendorId { get; set; }

        [JsonProperty("Pay_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PayID { get; set; }

        [JsonProperty("Payment_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string PaymentType { get; set; }

        /// <summary>
        /// Like the other DateTime? fields, Period_End_Date is omitted from the output when null
        /// and is parsed by the serializer's own date handling.
        /// </summary>
        [JsonProperty("Period_End_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PeriodEndDate { get; set; }

        [JsonProperty("PR_Tax_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PRTaxID { get; set; }

        [JsonProperty("Ref_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Ref1 { get; set; }

        [JsonProperty("Ref_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Ref2 { get; set; }

        [JsonProperty("Retainage", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Retainage { get; set; }

        [JsonProperty("Revenue_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string RevenueCode { get; set; }

        [JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string RowID { get; set; }

        [JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string RowVersion { get; set; }

        /// <summary>
        /// Run and Sequence are non-nullable ints without null handling. They are always written,
        /// and a missing key on input leaves them at 0, which cannot be told apart from an explicit
        /// 0.
        /// </summary>
        [JsonProperty("Run")]
        public int Run { get; set; }

        [JsonProperty("Sequence")]
        public int Sequence { get; set; }

        [JsonProperty("SM_Work_Order", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? SMWorkOrder { get; set; }

        [JsonProperty("Source", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Source { get; set; }

        [JsonProperty("Standard_Item", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string StandardItem { get; set; }

        [JsonProperty("Tax_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string TaxID { get; set; }

        /// <summary>
        /// No converter is attached to this TimeSpan?, so the serializer's default TimeSpan
        /// handling applies. That handling writes the invariant text form from TimeSpan.ToString,
        /// such as "13:45:00", and parses the same form back.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

        [JsonProperty("Transaction_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? TransactionDate { get; set; }

        /// <summary>
        /// Transaction_File_Links and Transaction_Notes allow up to 15999 characters, far more than
        /// any other field here. They are still plain strings, with no structure enforced by this
        /// class.
        /// </summary>
        [JsonProperty("Transaction_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string TransactionFileLinks { get; set; }

        [JsonProperty("Transaction_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string TransactionNotes { get; set; }

        [JsonProperty("Transaction_Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string TransactionStatus { get; set; }

        /// <summary>
        /// Transaction_Type is always serialized, null included, while Transaction_Status above it
        /// is dropped when null.
        /// </summary>
        [JsonProperty("Transaction_Type")]
        [MaxLength(20)]
        public string Transaction_Type { get; set; }

        /// <summary>
        /// Unit_Cost and Units are independent optional decimals. Nothing in this class ties them
        /// to Amount, so any arithmetic relation among the three is left to the code that fills the
        /// object.
        /// </summary>
        [JsonProperty("Unit_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? UnitCost { get; set; }

        [JsonProperty("Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Units { get; set; }

        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Vendor { get; set; }

        /// <summary>
        /// WIP_ID is an int? with the serializer's default handling and is omitted from the output
        /// when null, like the other nullable integer fields.
        /// </summary>
        [JsonProperty("WIP_ID", NullValueHandling = NullValueHandling.Ignore)]
        public int? WIPID { get; set; }
    }

}
