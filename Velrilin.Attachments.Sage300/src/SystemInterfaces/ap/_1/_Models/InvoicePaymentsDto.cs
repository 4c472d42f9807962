/*
 * Maps a JSON record of a payment applied to an invoice onto typed properties for Newtonsoft.Json.
 * The first three properties, Invoice, Vendor and Payment_ID, have no NullValueHandling setting.
 * All the rest use NullValueHandling.Ignore, which changes how nulls behave in each direction, as
 * noted on those members.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models
{
    public class InvoicePaymentsDto
    {
        /// <summary>
        /// Without NullValueHandling.Ignore, a null Invoice or Vendor is written as an explicit
        /// JSON null instead of being left out.
        /// </summary>
        [JsonProperty("Invoice")]
        public string Invoice { get; set; }
        [JsonProperty("Vendor")]
        public string Vendor { get; set; }
        /// <summary>
        /// A JSON null here makes Newtonsoft throw, since a decimal can't hold null and the null
        /// isn't skipped. On the ignored decimals below, a null just leaves 0.
        /// </summary>
        [JsonProperty("Payment_ID")]
        public decimal Payment_ID { get; set; }
        [JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public decimal AmountPaid { get; set; }
        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        public string BankAccount { get; set; }
        [JsonProperty("Check", NullValueHandling = NullValueHandling.Ignore)]
        public decimal Check { get; set; }
        /// <summary>
        /// Bound to Date_Stamp with an underscore, whereas CheckDto binds its Date_Stamp property
        /// to DateStamp.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime DateStamp { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }
        [JsonProperty("Discount_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public decimal DiscountLost { get; set; }
        [JsonProperty("Discount_Taken", NullValueHandling = NullValueHandling.Ignore)]
        public decimal DiscountTaken { get; set; }
        [JsonProperty("Journal", NullValueHandling = NullValueHandling.Ignore)]
        public decimal Journal { get; set; }
        [JsonProperty("Misc_Deduction2_Deducted", NullValueHandling = NullValueHandling.Ignore)]
        public decimal MiscDeduction2Deducted { get; set; }
        [JsonProperty("Misc_Deduction_Applied", NullValueHandling = NullValueHandling.Ignore)]
        public decimal MiscDeductionApplied { get; set; }
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public string OperatorStamp { get; set; }
        /// <summary>
        /// A missing or null Paid_From_Open_Inv deserializes as false.
        /// </summary>
        [JsonProperty("Paid_From_Open_Inv", NullValueHandling = NullValueHandling.Ignore)]
        public bool PaidFromOpenInv { get; set; }
        [JsonProperty("Payment_Memo", NullValueHandling = NullValueHandling.Ignore)]
        public string PaymentMemo { get; set; }
        [JsonProperty("Payment_Type", NullValueHandling = NullValueHandling.Ignore)]
        public string PaymentType { get; set; }
        [JsonProperty("Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        public decimal RetainageHeld { get; set; }
        [JsonProperty("Retainage_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public decimal RetainagePaid { get; set; }
        [JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string RowID { get; set; }
        [JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Ignore)]
        public string RowVersion { get; set; }
        [JsonProperty("Tax_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public decimal TaxPaid { get; set; }
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan TimeStamp { get; set; }
    }
}
