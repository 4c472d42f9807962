/*
 * Maps a single invoice line record to and from JSON, carrying account codes, amounts paid,
 * discounts, deductions, retainage and tax. Most optional fields are omitted when null. Dist_Seq,
 * Invoice, Payment_ID and Vendor are written every time. Amounts are strings, account fields are
 * capped by MaxLength, and those caps take effect only under DataAnnotations validation.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data
{
	public class InvoiceLineItem
	{
		[JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
		public string AmountPaid { get; set; }

		/// <summary>
		/// The bank account field allows 10 characters, while the account-code fields below, such
		/// as Cash_Account, allow 25.
		/// </summary>
		[JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string BankAccount { get; set; }

		[JsonProperty("Cash_Account", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(25)]
		public string CashAccount { get; set; }

		/// <summary>
		/// Nullable integer, so a line with no check number omits the field instead of sending 0.
		/// </summary>
		[JsonProperty("Check", NullValueHandling = NullValueHandling.Ignore)]
		public int? Check { get; set; }

		/// <summary>
		/// Has no MaxLength, unlike most string fields here, so validation places no length limit
		/// on it.
		/// </summary>
		[JsonProperty("Cond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Ignore)]
		public string CondLienWaiverId { get; set; }

		[JsonProperty("Credit_Card_Payable", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(25)]
		public string CreditCardPayable { get; set; }

		[JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? DateStamp { get; set; }

		[JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(30)]
		public string Description { get; set; }

		[JsonProperty("Discount_Account", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(25)]
		public string DiscountAccount { get; set; }

		[JsonProperty("Discount_Lost", NullValueHandling = NullValueHandling.Ignore)]
		public string DiscountLost { get; set; }

		[JsonProperty("Discount_Taken", NullValueHandling = NullValueHandling.Ignore)]
		public string DiscountTaken { get; set; }

		/// <summary>
		/// Non-nullable int without Ignore, so it is always written, and a missing field
		/// deserializes to 0.
		/// </summary>
		[JsonProperty("Dist_Seq")]
		public int DistSeq { get; set; }

		[JsonProperty("Intercompany_Payable", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(25)]
		public string IntercompanyPayable { get; set; }

		[JsonProperty("Intercompany_Receivable", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(25)]
		public string IntercompanyReceivable { get; set; }

		/// <summary>
		/// Written even when null. The 15-character limit matches the invoice field of the Invoice
		/// class.
		/// </summary>
		[JsonProperty("Invoice")]
		[MaxLength(15)]
		public string Invoice { get; set; }

		[JsonProperty("Misc_Deduction_Applied", NullValueHandling = NullValueHandling.Ignore)]
		public string MiscDeductionApplied { get; set; }

		[JsonProperty("Misc_Deduction2_Account", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(25)]
		public string MiscDeduction2Account { get; set; }

		[JsonProperty("Misc_Deduction2_Deducted", NullValueHandling = NullValueHandling.Ignore)]
		public string MiscDeduction2Deducted { get; set; }

		[JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string OperatorStamp { get; set; }

		[JsonProperty("Paid_Secondary_Vendor_Id", NullValueHandling = NullValueHandling.Ignore)]
		public string PaidSecondaryVendorId { get; set; }

		/// <summary>
		/// A non-nullable decimal, so it is always written and defaults to 0 when absent.
		/// InvoicePayment holds the same JSON name as a string, so moving a value between the two
		/// classes needs a conversion.
		/// </summary>
		[JsonProperty("Payment_ID")]
		public decimal PaymentID { get; set; }

		[JsonProperty("Payment_Type", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string PaymentType { get; set; }

		[JsonProperty("Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
		public string RetainageHeld { get; set; }

		[JsonProperty("Retainage_Paid", NullValueHandling = NullValueHandling.Ignore)]
		public string RetainagePaid { get; set; }

		[JsonProperty("Tax_Liability_Accounted", NullValueHandling = NullValueHandling.Ignore)]
		public string TaxLiabilityAccounted { get; set; }

		[JsonProperty("Tax_Paid", NullValueHandling = NullValueHandling.Ignore)]
		public string TaxPaid { get; set; }

		/// <summary>
		/// Serialized in TimeSpan string form and omitted when null.
		/// </summary>
		[JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public TimeSpan? TimeStamp { get; set; }

		[JsonProperty("Uncond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Ignore)]
		public string UncondLienWaiverId { get; set; }

		/// <summary>
		/// A plain string with no length cap that is left out when null.
		/// </summary>
		[JsonProperty("Upgrade_Flags", NullValueHandling = NullValueHandling.Ignore)]
		public string UpgradeFlags { get; set; }

		/// <summary>
		/// Always written, and appears as JSON null when unset.
		/// </summary>
		[JsonProperty("Vendor")]
		[MaxLength(10)]
		public string Vendor { get; set; }
	}
}
