/*
 * Maps a single invoice record to and from JSON through Newtonsoft attributes, and gives each C#
 * property a fixed underscore-style field name. Most optional fields use NullValueHandling.Ignore,
 * so a null value is left out of serialized output. Invoice, Vendor, the two booleans and
 * Dist_Line_Items are always written. MaxLength attributes record field widths, but they are
 * checked only when DataAnnotations validation is run on the object, because Json.NET does not
 * enforce them. Money values are kept as strings, so no numeric conversion or rounding happens in
 * this class.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data
{
	public class Invoice
	{
		/// <summary>
		/// Nullable so that an unset date is omitted from the JSON instead of being sent as
		/// DateTime.MinValue, which a plain DateTime would default to.
		/// </summary>
		[JsonProperty("Accounting_Date", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? AccountingDate { get; set; }

		/// <summary>
		/// Held as text, so a value such as "1250.00" passes through with its trailing zeros
		/// intact, and any arithmetic must parse it first.
		/// </summary>
		[JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
		public string Amount { get; set; }

		[JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
		public string AmountPaid { get; set; }

		/// <summary>
		/// A value longer than 3 characters fails only under DataAnnotations validation.
		/// Serialization writes it unchanged, and the same holds for every MaxLength in this class.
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

		[JsonProperty("Created_by", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(30)]
		public string Createdby { get; set; }

		/// <summary>
		/// Each nullable date here, like Accounting_Date, is dropped from output when unset rather
		/// than written as a default date.
		/// </summary>
		[JsonProperty("Date_Received", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? DateReceived { get; set; }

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
		/// Non-nullable and without Ignore, so it is written on every serialization, and a document
		/// that lacks the field deserializes to false.
		/// </summary>
		[JsonProperty("Included_for_Pmt")]
		public bool IncludedforPmt { get; set; }

		/// <summary>
		/// Named InvoiceInvoice because C# forbids a member that shares its enclosing class's name,
		/// while the JSON name stays Invoice. Without Ignore, a null value is written as an
		/// explicit JSON null.
		/// </summary>
		[JsonProperty("Invoice")]
		[MaxLength(15)]
		public string InvoiceInvoice { get; set; }

		[JsonProperty("Invoice_Code_1", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string InvoiceCode1 { get; set; }

		[JsonProperty("Invoice_Code_2", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string InvoiceCode2 { get; set; }

		[JsonProperty("Invoice_Date", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? InvoiceDate { get; set; }

		/// <summary>
		/// The 15999 limit counts characters of the single string, not a number of separate links.
		/// </summary>
		[JsonProperty("Invoice_File_Links", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(15999)]
		public string InvoiceFileLinks { get; set; }

		[JsonProperty("Invoice_Notes", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(15999)]
		public string InvoiceNotes { get; set; }

		/// <summary>
		/// Nullable, so an absent journal stays null instead of becoming 0 and is then left out of
		/// output.
		/// </summary>
		[JsonProperty("Journal", NullValueHandling = NullValueHandling.Ignore)]
		public int? Journal { get; set; }

		[JsonProperty("Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
		public string MiscDeduction { get; set; }

		[JsonProperty("Misc_Deduction_Applied", NullValueHandling = NullValueHandling.Ignore)]
		public string MiscDeductionApplied { get; set; }

		[JsonProperty("Misc_Deduction2_Deducted", NullValueHandling = NullValueHandling.Ignore)]
		public string MiscDeduction2Deducted { get; set; }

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
		/// Behaves like Included_for_Pmt: it is always written and defaults to false when missing
		/// from input.
		/// </summary>
		[JsonProperty("Pending_Invoice")]
		public bool PendingInvoice { get; set; }

		/// <summary>
		/// The Pmt_ fields, like the other amounts, are strings and are omitted when null.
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

		/// <summary>
		/// Run and Sequence are nullable for the same reason as Journal, so 0 is never sent in
		/// place of an unknown value.
		/// </summary>
		[JsonProperty("Run", NullValueHandling = NullValueHandling.Ignore)]
		public int? Run { get; set; }

		[JsonProperty("Sequence", NullValueHandling = NullValueHandling.Ignore)]
		public int? Sequence { get; set; }

		[JsonProperty("Session", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(30)]
		public string Session { get; set; }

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

		[JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string Status { get; set; }

		[JsonProperty("Tax", NullValueHandling = NullValueHandling.Ignore)]
		public string Tax { get; set; }

		[JsonProperty("Tax_Paid", NullValueHandling = NullValueHandling.Ignore)]
		public string TaxPaid { get; set; }

		/// <summary>
		/// Kept apart from Date_Stamp. Json.NET writes a TimeSpan in its string form, for example
		/// 14:05:30, and a null value drops the field.
		/// </summary>
		[JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public TimeSpan? TimeStamp { get; set; }

		/// <summary>
		/// Always written, so an unset vendor appears as JSON null rather than being omitted.
		/// </summary>
		[JsonProperty("Vendor")]
		[MaxLength(10)]
		public string Vendor { get; set; }

		/// <summary>
		/// Has no Ignore setting, so an unset list is written as null. When the input lacks the
		/// field the property stays null, so check it before iterating.
		/// </summary>
		[JsonProperty("Dist_Line_Items")]
		public List<DistributionsInvoiceLineItems> Dist_Line_Items { get; set; }
	}
}
