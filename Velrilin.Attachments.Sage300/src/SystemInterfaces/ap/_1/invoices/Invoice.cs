/*
 * Serialization model for an AP invoice, mapping C# properties to the Sage column-style JSON keys
 * named in each JsonProperty attribute. Most optional values are nullable or strings with
 * NullValueHandling.Ignore, so a null is left out of the JSON. A few properties drop that setting
 * and are always written: the two bools, Invoice, Vendor and Dist_Line_Items. MaxLength attributes
 * record column widths, but Json.NET does not enforce them, so they only take effect where code
 * runs DataAnnotations validation. HasProcessed is marked JsonIgnore and never appears in the
 * JSON.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices
{
    /// <summary>
    /// The class holds no logic; each instance is filled by deserialization or by callers setting
    /// properties.
    /// </summary>
    public class Invoice
    {
        /// <summary>
        /// With NullValueHandling.Ignore an unset date is omitted from the output instead of
        /// written as null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Accounting_Date", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? AccountingDate { get; set; }

        /// <summary>
        /// Money amounts are strings, so their text passes through without numeric parsing or
        /// rounding.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Amount", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Amount { get; set; }

        [Newtonsoft.Json.JsonProperty("Amount_Paid", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AmountPaid { get; set; }

        /// <summary>
        /// MaxLength(3) is metadata only; a longer value still serializes unless a DataAnnotations
        /// validator rejects it first.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Appl_of_Origin", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string ApplofOrigin { get; set; }

        [Newtonsoft.Json.JsonProperty("Batch", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Batch { get; set; }

        [Newtonsoft.Json.JsonProperty("Batch_Source", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string BatchSource { get; set; }

        [Newtonsoft.Json.JsonProperty("Created_by", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Createdby { get; set; }

        [Newtonsoft.Json.JsonProperty("Date_Received", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? DateReceived { get; set; }

        [Newtonsoft.Json.JsonProperty("Date_Stamp", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        [Newtonsoft.Json.JsonProperty("Description", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty("Discount_Date", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? DiscountDate { get; set; }

        [Newtonsoft.Json.JsonProperty("Discount_Lost", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DiscountLost { get; set; }

        [Newtonsoft.Json.JsonProperty("Discount_Offered", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DiscountOffered { get; set; }

        [Newtonsoft.Json.JsonProperty("Discount_Taken", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DiscountTaken { get; set; }

        [Newtonsoft.Json.JsonProperty("DP_Location", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string DPLocation { get; set; }

        [Newtonsoft.Json.JsonProperty("DP_Map_ID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(8)]
        public string DPMapID { get; set; }

        [Newtonsoft.Json.JsonProperty("Due_Back_Date", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? DueBackDate { get; set; }

        /// <summary>
        /// A non-nullable bool is always written, and false is sent when the value was never set.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Included_for_Pmt")]
        public bool IncludedforPmt { get; set; }

        /// <summary>
        /// The JSON key "Invoice" maps to the property InvoiceInvoice. With no NullValueHandling, a
        /// null value is written as an explicit null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Invoice")]
        [MaxLength(15)]
        public string InvoiceInvoice { get; set; }

        [Newtonsoft.Json.JsonProperty("Invoice_Code_1", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string InvoiceCode1 { get; set; }

        [Newtonsoft.Json.JsonProperty("Invoice_Code_2", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string InvoiceCode2 { get; set; }

        [Newtonsoft.Json.JsonProperty("Invoice_Date", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? InvoiceDate { get; set; }

        /// <summary>
        /// A width of 15999 allows a long text block such as a list of links.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Invoice_File_Links", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string InvoiceFileLinks { get; set; }

        [Newtonsoft.Json.JsonProperty("Invoice_Notes", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string InvoiceNotes { get; set; }

        /// <summary>
        /// Nullable int so that a missing journal number can be left out instead of sent as 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Journal", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Journal { get; set; }

        [Newtonsoft.Json.JsonProperty("Misc_Deduction", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MiscDeduction { get; set; }

        [Newtonsoft.Json.JsonProperty("Misc_Deduction_Applied", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MiscDeductionApplied { get; set; }

        [Newtonsoft.Json.JsonProperty("Misc_Deduction2_Deducted", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MiscDeduction2Deducted { get; set; }

        /// <summary>
        /// Numeric status code, nullable so an absent value is omitted.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Onhold_Status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? OnholdStatus { get; set; }

        [Newtonsoft.Json.JsonProperty("Operator_Stamp", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }

        [Newtonsoft.Json.JsonProperty("Payment_Date", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? PaymentDate { get; set; }

        [Newtonsoft.Json.JsonProperty("Payment_Memo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string PaymentMemo { get; set; }

        /// <summary>
        /// Like Included_for_Pmt, this bool has no null handling and is always written.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Pending_Invoice")]
        public bool PendingInvoice { get; set; }

        /// <summary>
        /// Payment amounts are strings, in the same way as the other money fields.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Pmt_Amount", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PmtAmount { get; set; }

        [Newtonsoft.Json.JsonProperty("Pmt_Disc_to_Apply", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PmtDisctoApply { get; set; }

        [Newtonsoft.Json.JsonProperty("Pmt_Misc_Deduction_to_Deduct", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PmtMiscDeductiontoDeduct { get; set; }

        [Newtonsoft.Json.JsonProperty("Pmt_Retainage_to_Hold", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PmtRetainagetoHold { get; set; }

        [Newtonsoft.Json.JsonProperty("Pmt_Retainage_to_Pay", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PmtRetainagetoPay { get; set; }

        [Newtonsoft.Json.JsonProperty("Retainage", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Retainage { get; set; }

        [Newtonsoft.Json.JsonProperty("Retainage_Held", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RetainageHeld { get; set; }

        [Newtonsoft.Json.JsonProperty("Retainage_Paid", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RetainagePaid { get; set; }

        [Newtonsoft.Json.JsonProperty("Run", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Run { get; set; }

        [Newtonsoft.Json.JsonProperty("Sequence", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Sequence { get; set; }

        /// <summary>
        /// Session text, limited to 30 characters by metadata only.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Session", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Session { get; set; }

        /// <summary>
        /// Summary payee address lines are each limited to 33 characters.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Smry_Payee_Address_1", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(33)]
        public string SmryPayeeAddress1 { get; set; }

        [Newtonsoft.Json.JsonProperty("Smry_Payee_Address_2", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(33)]
        public string SmryPayeeAddress2 { get; set; }

        [Newtonsoft.Json.JsonProperty("Smry_Payee_City", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string SmryPayeeCity { get; set; }

        [Newtonsoft.Json.JsonProperty("Smry_Payee_Name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string SmryPayeeName { get; set; }

        [Newtonsoft.Json.JsonProperty("Smry_Payee_State", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string SmryPayeeState { get; set; }

        [Newtonsoft.Json.JsonProperty("Smry_Payee_ZIP", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string SmryPayeeZIP { get; set; }

        [Newtonsoft.Json.JsonProperty("Status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }

        [Newtonsoft.Json.JsonProperty("Tax", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax { get; set; }

        [Newtonsoft.Json.JsonProperty("Tax_Paid", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TaxPaid { get; set; }

        /// <summary>
        /// Holds a time of day as a TimeSpan apart from the Date_Stamp date; Json.NET writes a
        /// TimeSpan in its "hh:mm:ss" text form.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Time_Stamp", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

        /// <summary>
        /// Vendor is written even when null, like the Invoice key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Vendor")]
        [MaxLength(10)]
        public string Vendor { get; set; }

        /// <summary>
        /// Line items are written under "Dist_Line_Items", and a null list is written as null
        /// rather than left out.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Dist_Line_Items")]
        public List<DistributionsInvoiceLineItem> Dist_Line_Items { get; set; }

        /// <summary>
        /// JsonIgnore keeps this flag out of both serialized and deserialized JSON, so it exists
        /// only in memory.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool HasProcessed { get; set; }
    }
}
