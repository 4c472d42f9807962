/*
 * Describes one payment distribution row: Dapper fills the properties from the reader's SQL column
 * aliases, and on serialization each JsonProperty name turns the value back into the source
 * column's own name. Nearly every attribute sets NullValueHandling.Include, so a null value still
 * appears in the JSON as an explicit null instead of being dropped. The MaxLength attributes only
 * record limits for DataAnnotations validation; Newtonsoft does not check them when serializing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.payment_line_items
{
    public class PaymentLineItem
    {
        /// <summary>
        /// Amounts on this type are typed as string, so they serialize as JSON strings, not as
        /// numbers.
        /// </summary>
        [JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Include)]
        public string AmountPaid { get; set; }
        
        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(10)]
        public string BankAccount { get; set; }
        
        [JsonProperty("Cash_Account", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(25)]
        public string CashAccount { get; set; }
        
        /// <summary>
        /// Nullable, so a row without a check number serializes as null instead of 0.
        /// </summary>
        [JsonProperty("Check", NullValueHandling = NullValueHandling.Include)]
        public int? Check { get; set; }
        
        [JsonProperty("Cond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Include)]
        public string CondLienWaiverId { get; set; }
        
        [JsonProperty("Credit_Card_Payable", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(25)]
        public string CreditCardPayable { get; set; }
        
        /// <summary>
        /// The stamp is held as two separate values: DateStamp as a DateTime? here and TimeStamp
        /// further down as a TimeSpan?.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Include)]
        public DateTime? DateStamp { get; set; }
        
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(30)]
        public string Description { get; set; }
        
        [JsonProperty("Discount_Account", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(25)]
        public string DiscountAccount { get; set; }
        
        [JsonProperty("Discount_Lost", NullValueHandling = NullValueHandling.Include)]
        public string DiscountLost { get; set; }
        
        [JsonProperty("Discount_Taken", NullValueHandling = NullValueHandling.Include)]
        public string DiscountTaken { get; set; }
        
        /// <summary>
        /// A non-nullable int with no null handling of its own, so a new instance holds 0; together
        /// with Vendor, Invoice and Payment_ID it makes up the unique key the data reader declares.
        /// </summary>
        [JsonProperty("Dist_Seq")]
        public int DistSeq { get; set; }
        
        [JsonProperty("Intercompany_Payable", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(25)]
        public string IntercompanyPayable { get; set; }
        
        [JsonProperty("Intercompany_Receivable", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(25)]
        public string IntercompanyReceivable { get; set; }
        
        /// <summary>
        /// Invoice, Payment_ID and Vendor leave null handling to the serializer settings instead of
        /// forcing Include.
        /// </summary>
        [JsonProperty("Invoice")]
        [MaxLength(15)]
        public string Invoice { get; set; }
        
        [JsonProperty("Misc_Deduction_Applied", NullValueHandling = NullValueHandling.Include)]
        public string MiscDeductionApplied { get; set; }
        
        [JsonProperty("Misc_Deduction2_Account", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(25)]
        public string MiscDeduction2Account { get; set; }
        
        [JsonProperty("Misc_Deduction2_Deducted", NullValueHandling = NullValueHandling.Include)]
        public string MiscDeduction2Deducted { get; set; }
        
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }
        
        [JsonProperty("Paid_Secondary_Vendor_Id", NullValueHandling = NullValueHandling.Include)]
        public string PaidSecondaryVendorId { get; set; }
        
        /// <summary>
        /// The property is PaymentID but the JSON key is Payment_ID; the reader's UniqueProperties
        /// lists the JSON key, so renaming the JSON name breaks that match.
        /// </summary>
        [JsonProperty("Payment_ID")]
        public string PaymentID { get; set; }
        
        [JsonProperty("Payment_Type", NullValueHandling = NullValueHandling.Include)]
        [MaxLength(20)]
        public string PaymentType { get; set; }
        
        [JsonProperty("Retainage_Held", NullValueHandling = NullValueHandling.Include)]
        public string RetainageHeld { get; set; }
        
        [JsonProperty("Retainage_Paid", NullValueHandling = NullValueHandling.Include)]
        public string RetainagePaid { get; set; }
        
        [JsonProperty("Tax_Liability_Accounted", NullValueHandling = NullValueHandling.Include)]
        public string TaxLiabilityAccounted { get; set; }
        
        [JsonProperty("Tax_Paid", NullValueHandling = NullValueHandling.Include)]
        public string TaxPaid { get; set; }
        
        /// <summary>
        /// Pairs with DateStamp above.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Include)]
        public TimeSpan? TimeStamp { get; set; }
        
        [JsonProperty("Uncond_Lien_Waiver_Id", NullValueHandling = NullValueHandling.Include)]
        public string UncondLienWaiverId { get; set; }
        
        [JsonProperty("Upgrade_Flags", NullValueHandling = NullValueHandling.Include)]
        public string UpgradeFlags { get; set; }
        
        [JsonProperty("Vendor")]
        [MaxLength(10)]
        public string Vendor { get; set; }
    }
}
