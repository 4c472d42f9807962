/*
 * Holds one AP invoice payment record with Sage300-style JSON names. PaymentDataReader fills it
 * through Dapper, which matches SQL column aliases to the C# property names, and then serializes
 * it, so the JsonProperty names become the output keys. Vendor, Invoice and Payment_ID make up the
 * key the readers name. Those three and Paid_From_Open_Inv are written even when null or default.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.payments
{
    public class Payment
    {
        /// <summary>
        /// Money fields are strings, so amounts are passed on as text with no numeric conversion
        /// here.
        /// </summary>
        [JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountPaid { get; set; }
        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BankAccount { get; set; }
        /// <summary>
        /// Check and Journal are nullable ints, so they are left out of the JSON when null instead
        /// of appearing as 0.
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
        /// <summary>
        /// Invoice has no NullValueHandling.Ignore, so a null Invoice is written as "Invoice":
        /// null.
        /// </summary>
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
        /// PaidFromOpenInv is a plain bool, so it cannot be null and is written as false when
        /// nothing sets it.
        /// </summary>
        [JsonProperty("Paid_From_Open_Inv")]
        public bool PaidFromOpenInv { get; set; }
        /// <summary>
        /// PaymentID is a string with no MaxLength, unlike Invoice and Vendor, and it is serialized
        /// under the key "Payment_ID".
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
        /// Time_Stamp is a TimeSpan? kept apart from the DateTime? in Date_Stamp. Newtonsoft.Json
        /// writes it as text such as "13:05:00".
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }
        [JsonProperty("Vendor")]
        [MaxLength(10)]
        public string Vendor { get; set; }
    }
}
