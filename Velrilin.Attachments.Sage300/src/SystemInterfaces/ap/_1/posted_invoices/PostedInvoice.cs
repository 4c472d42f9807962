/*
 * Describes a posted invoice record, with each JsonProperty name giving the JSON key for its
 * property. Almost every property sets NullValueHandling.Ignore, so a null value is left out of
 * the JSON entirely rather than written as null; only Included_for_Pmt, Invoice, Pending_Invoice
 * and Vendor leave null handling to the serializer settings. Amounts are strings, dates are
 * DateTime?, and MaxLength only records limits for DataAnnotations validation that serialization
 * does not enforce.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.posted_invoices
{
    public class PostedInvoice
    {
        /// <summary>
        /// An unset nullable date is omitted from the JSON rather than written as null or as
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("Accounting_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AccountingDate { get; set; }
        
        /// <summary>
        /// Amount and the other paid, discount, retainage and tax values are strings, so they
        /// serialize as JSON strings and nothing here checks them as numbers.
        /// </summary>
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }
        
        [JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountPaid { get; set; }
        
        /// <summary>
        /// MaxLength(3) is a validation limit only; a longer value still serializes unchanged.
        /// </summary>
        [JsonProperty("Appl_of_Origin", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string ApplofOrigin { get; set; }
        
        [JsonProperty("Batch", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Batch { get; set; }
        
        [JsonProperty("Batch_Source", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string BatchSource { get; set; }
        
        /// <summary>
        /// The property is Createdby, but the JSON carries it as Created_by, so code reading the
        /// JSON must use that key.
        /// </summary>
        [JsonProperty("Created_by", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Createdby { get; set; }
        
        [JsonProperty("Date_Received", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateReceived { get; set; }
        
        /// <summary>
        /// DateStamp and TimeStamp hold the stamp as two separate values, a DateTime? here and a
        /// TimeSpan? further down.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }
        
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }
        
        [JsonProperty("Discount_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DiscountDate { get; set; }
        
        [JsonProperty("Discount_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountLost { get; set; }
        
        [JsonProperty("Discount_Offered", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountOffered { get; set; }
        
        [JsonProperty("Discount_Taken", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountTaken { get; set; }
        
        [JsonProperty("DP_Location", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string DPLocation { get; set; }
        
        [JsonProperty("DP_Map_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(8)]
        public string DPMapID { get; set; }
        
        [JsonProperty("Due_Back_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DueBackDate { get; set; }
        
        /// <summary>
        /// A non-nullable bool, so null handling can never drop it; a new instance holds false.
        /// </summary>
        [JsonProperty("Included_for_Pmt")]
        public bool IncludedforPmt { get; set; }
        
        /// <summary>
        /// Invoice and Vendor keep the serializer's null handling; the refresh-cache handler builds
        /// its key from JSON keys with exactly these names.
        /// </summary>
        [JsonProperty("Invoice")]
        [MaxLength(15)]
        public string Invoice { get; set; }
        
        [JsonProperty("Invoice_Code_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string InvoiceCode1 { get; set; }
        
        [JsonProperty("Invoice_Code_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string InvoiceCode2 { get; set; }
        
        [JsonProperty("Invoice_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? InvoiceDate { get; set; }
        
        /// <summary>
        /// The link and note fields allow up to 15999 characters, the largest limits on this type.
        /// </summary>
        [JsonProperty("Invoice_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string InvoiceFileLinks { get; set; }
        
        [JsonProperty("Invoice_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string InvoiceNotes { get; set; }
        
        /// <summary>
        /// Journal, Run and Sequence are nullable ints that serialize as JSON numbers or are left
        /// out when null.
        /// </summary>
        [JsonProperty("Journal", NullValueHandling = NullValueHandling.Ignore)]
        public int? Journal { get; set; }
        
        [JsonProperty("Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction { get; set; }
        
        [JsonProperty("Misc_Deduction_Applied", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeductionApplied { get; set; }
        
        [JsonProperty("Misc_Deduction2_Deducted", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2Deducted { get; set; }
        
        /// <summary>
        /// Held as int? rather than text, so it serializes as a JSON number or is omitted.
        /// </summary>
        [JsonProperty("Onhold_Status", NullValueHandling = NullValueHandling.Ignore)]
        public int? OnholdStatus { get; set; }
        
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }
        
        [JsonProperty("Payment_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PaymentDate { get; set; }
        
        [JsonProperty("Payment_Memo", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string PaymentMemo { get; set; }
        
        /// <summary>
        /// Like IncludedforPmt, a non-nullable bool that null handling cannot drop.
        /// </summary>
        [JsonProperty("Pending_Invoice")]
        public bool PendingInvoice { get; set; }
        
        /// <summary>
        /// The Pmt_ amounts are strings like the other amounts and are omitted when null.
        /// </summary>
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
        
        [JsonProperty("Retainage", NullValueHandling = NullValueHandling.Ignore)]
        public string Retainage { get; set; }
        
        [JsonProperty("Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        public string RetainageHeld { get; set; }
        
        [JsonProperty("Retainage_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string RetainagePaid { get; set; }
        
        [JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string RowID { get; set; }
        
        [JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string RowVersion { get; set; }
        
        [JsonProperty("Run", NullValueHandling = NullValueHandling.Ignore)]
        public int? Run { get; set; }
        
        [JsonProperty("Sequence", NullValueHandling = NullValueHandling.Ignore)]
        public int? Sequence { get; set; }
        
        [JsonProperty("Session", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Session { get; set; }
        
        /// <summary>
        /// The Smry_Payee_ fields are separate strings, each with its own MaxLength; any that are
        /// null are left out, so a record may carry only part of the address.
        /// </summary>
        [JsonProperty("Smry_Payee_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(33)]
        public string SmryPayeeAddress1 { get; set; }
        
        [JsonProperty("Smry_Payee_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(33)]
        public string SmryPayeeAddress2 { get; set; }
        
        [JsonProperty("Smry_Payee_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string SmryPayeeCity { get; set; }
        
        [JsonProperty("Smry_Payee_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string SmryPayeeName { get; set; }
        
        [JsonProperty("Smry_Payee_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string SmryPayeeState { get; set; }
        
        [JsonProperty("Smry_Payee_ZIP", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string SmryPayeeZIP { get; set; }
        
        /// <summary>
        /// Free text up to 20 characters rather than an enum, so any string value passes through
        /// unchanged.
        /// </summary>
        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }
        
        [JsonProperty("Tax", NullValueHandling = NullValueHandling.Ignore)]
        public string Tax { get; set; }
        
        [JsonProperty("Tax_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxPaid { get; set; }
        
        /// <summary>
        /// Pairs with DateStamp above.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }
        
        /// <summary>
        /// With Invoice, the pair from which the refresh-cache key is built.
        /// </summary>
        [JsonProperty("Vendor")]
        [MaxLength(10)]
        public string Vendor { get; set; }
    }
}
