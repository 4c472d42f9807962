/*
 * Maps a single payment applied to an invoice to and from JSON, with amounts, check and bank
 * details, deductions and retainage. Null optional fields are omitted. Invoice,
 * Paid_From_Open_Inv, Payment_ID and Vendor are always written. Length caps apply only when
 * DataAnnotations validation runs.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data
{
	public class InvoicePayment
	{
		/// <summary>
		/// Amounts in this class are strings, so they pass through without numeric conversion.
		/// </summary>
		[JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
		public string AmountPaid { get; set; }

		[JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string BankAccount { get; set; }

		/// <summary>
		/// Nullable, so a payment without a check number leaves the field out.
		/// </summary>
		[JsonProperty("Check", NullValueHandling = NullValueHandling.Ignore)]
		public int? Check { get; set; }

		[JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? DateStamp { get; set; }

		[JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(30)]
		public string Description { get; set; }

		[JsonProperty("Discount_Lost", NullValueHandling = NullValueHandling.Ignore)]
		public string DiscountLost { get; set; }

		[JsonProperty("Discount_Taken", NullValueHandling = NullValueHandling.Ignore)]
		public string DiscountTaken { get; set; }

		[JsonProperty("Invoice")]
		[MaxLength(15)]
		public string Invoice { get; set; }

		[JsonProperty("Journal", NullValueHandling = NullValueHandling.Ignore)]
		public int? Journal { get; set; }

		[JsonProperty("Misc_Deduction_Applied", NullValueHandling = NullValueHandling.Ignore)]
		public string MiscDeductionApplied { get; set; }

		[JsonProperty("Misc_Deduction2_Deducted", NullValueHandling = NullValueHandling.Ignore)]
		public string MiscDeduction2Deducted { get; set; }

		[JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string OperatorStamp { get; set; }

		/// <summary>
		/// Non-nullable bool, so it is always written and defaults to false when missing from
		/// input.
		/// </summary>
		[JsonProperty("Paid_From_Open_Inv")]
		public bool PaidFromOpenInv { get; set; }

		/// <summary>
		/// A string here, while InvoiceLineItem types the same field as a decimal. Without Ignore,
		/// an unset value is written as JSON null.
		/// </summary>
		[JsonProperty("Payment_ID")]
		public string PaymentID { get; set; }

		[JsonProperty("Payment_Memo", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(60)]
		public string PaymentMemo { get; set; }

		[JsonProperty("Payment_Type", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string PaymentType { get; set; }

		[JsonProperty("Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
		public string RetainageHeld { get; set; }

		[JsonProperty("Retainage_Paid", NullValueHandling = NullValueHandling.Ignore)]
		public string RetainagePaid { get; set; }

		[JsonProperty("Tax_Paid", NullValueHandling = NullValueHandling.Ignore)]
		public string TaxPaid { get; set; }

		/// <summary>
		/// Written as a TimeSpan string such as 16:40:00, and dropped when null.
		/// </summary>
		[JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public TimeSpan? TimeStamp { get; set; }

		/// <summary>
		/// Always written, even when null.
		/// </summary>
		[JsonProperty("Vendor")]
		[MaxLength(10)]
		public string Vendor { get; set; }
	}
}
